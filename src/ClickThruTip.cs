using UnityEngine;
using System.Collections;

/// <summary>
/// Click thru tip.
/// </summary>
[RequireComponent(typeof(GUITexture))]
public class ClickThruTip : MonoBehaviour {
	/// <summary>
	/// The waited.
	/// </summary>
	private bool waited;
	
	/// <summary>
	/// Start this instance.
	/// </summary>	
	void Start () {
		StartCoroutine(waiter());
	}
	
	/// <summary>
	/// Waiters this instance.
	/// </summary>
	private IEnumerator waiter() {
		// Taps in the first second are ignored.
		waited = false;
		yield return new WaitForSeconds(1.0f);
		waited = true;
	}
	
	/// <summary>
	/// Raises the GUI event.
	/// </summary>
	void OnGUI() {
		if (Input.GetMouseButtonUp(0) && GetComponent<GUITexture>().HitTest(Input.mousePosition) && waited ) {
			// Removes the whole tip object, not just this component.
			Destroy(this.gameObject);
		}
	}
	
}
