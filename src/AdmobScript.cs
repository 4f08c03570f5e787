using UnityEngine;
using System;
using System.Collections;

public class AdmobScript : MonoBehaviour
{
	static AdmobScript host;

	public static void s_ShowInterstitial (float delay)
	{
		s_ShowInterstitialOrVideo(delay, null);
	}

	public static void s_ShowInterstitialOrVideo (float delay, Action callback)
	{
		if (host == null)
		{
			host = new GameObject("AdmobScript").AddComponent<AdmobScript>();
			DontDestroyOnLoad(host.gameObject);
		}
		host.StartCoroutine(host.ShowAfter(delay, callback));
	}

	// Real time, as the pause dialog stops scaled time.
	IEnumerator ShowAfter (float delay, Action callback)
	{
		yield return new WaitForSecondsRealtime(delay);
		_InterstitialAd ad = FindObjectOfType<_InterstitialAd>();
		if (ad != null ? ad.IsReady : InterstitialManager.IsReady)
			InterstitialManager.OpenInterstitial();
		callback?.Invoke();
	}
}
