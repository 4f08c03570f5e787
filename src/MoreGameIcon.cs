using UnityEngine;

/// <summary>
/// Hides this icon once the "more_game_icon" preference is 1; set shouldUpdate to make every live
/// icon recheck on its next frame.
/// </summary>
public class MoreGameIcon : MonoBehaviour
{


		public static bool shouldUpdate = false;

		private void Start ()
		{
        check();

		}

		private void Update ()
		{
        if(shouldUpdate)
        {
            // Left set, so every live icon rechecks; a hidden icon's Update no longer runs.
            check();
        }
		}

    void check()
    {
        int already = PlayerPrefs.GetInt("more_game_icon", 0);
        if(already == 1)
        {
            this.gameObject.SetActive(false);
        }
    }


}
