/*
 * Hides its GameObject when the PlayerPrefs key rate_game_icon equals 1, checking at Start and on
 * every frame while the static shouldUpdate is set.
 */
using UnityEngine;

public class RateGameIcon : MonoBehaviour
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
            check();
        }

    }

    void check()
    {
        int already = PlayerPrefs.GetInt("rate_game_icon", 0);
        if(already == 1)
        {
            this.gameObject.SetActive(false);
        }
    }

}
