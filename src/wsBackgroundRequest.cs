/*
 * Sends a one-off web request from a temporary game object that persists across scene loads and
 * then destroys itself. Create builds the object and sets URL before Start reads it.
 */
using UnityEngine;
using System.Collections;

public class wsBackgroundRequest : MonoBehaviour
{
	public string URL;

	void Start ()
	{
		PerformRequest (URL);
	}

	void PerformRequest (string url)
	{
        // With a null or empty URL, no request starts and the object is kept.
        if (!string.IsNullOrEmpty(url))
        {
            DontDestroyOnLoad(gameObject);
            StartCoroutine(DoRequest(url));
        }
	}

	IEnumerator DoRequest (string url)
	{
		WWW www = new WWW (url);

		yield return www;
		yield return new WaitForSeconds (1.0f);
		www.Dispose ();

		Destroy (gameObject);
	}

	public static wsBackgroundRequest Create (string url)
	{
		wsBackgroundRequest request = new GameObject ("wsBackgroundRequest").AddComponent<wsBackgroundRequest> ();
		// Start runs after AddComponent returns, so assigning URL here is early enough for
		// PerformRequest.
		request.URL = url;
		return request;
	}
}
