using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Component with an empty Start; it attaches no behaviour.
/// </summary>
public class VkHider : MonoBehaviour {
	

		// Use this for initialization
		public void Start ()
		{
			
		}


}
