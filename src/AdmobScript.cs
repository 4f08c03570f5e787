using UnityEngine;
using System;
using System.Collections;

// The game's interstitial: held by the first scene and kept across scenes, it keeps one ad loaded.
public class AdmobScript : MonoBehaviour, InterstitialManager.IInterstitialAdListener
{
	public string MyInterstitialAdUnit = "ca-app-pub-3940256099942544/1033173712";

	static AdmobScript host;

	void Awake ()
	{
		host = this;
		DontDestroyOnLoad(gameObject);
		InterstitialManager.Prepare(MyInterstitialAdUnit, this);
		InterstitialManager.LoadAd();
	}

	public static void s_ShowInterstitial (float delay)
	{
		s_ShowInterstitialOrVideo(delay, null);
	}

	public static void s_ShowInterstitialOrVideo (float delay, Action callback)
	{
		// A level started without the first scene gets its own.
		if (host == null)
			new GameObject("AdmobScript").AddComponent<AdmobScript>();
		host.StartCoroutine(host.ShowAfter(delay, callback));
	}

	// Real time, as the pause dialog stops scaled time.
	IEnumerator ShowAfter (float delay, Action callback)
	{
		yield return new WaitForSecondsRealtime(delay);
		if (InterstitialManager.IsReady)
			InterstitialManager.OpenInterstitial();
		callback?.Invoke();
	}

	IEnumerator RetryLater ()
	{
		yield return new WaitForSecondsRealtime(60f);
		InterstitialManager.LoadAd();
	}

	public void OnAdRequestFailed (InterstitialManager.AdRequestErrorCode errorCode)
	{
		StartCoroutine(RetryLater());
	}

	public void OnAdReadyToShow (bool isPersonalized) { }

	public void OnAdShowingInterstitial () { }

	public void OnAdClickedLeavingApp () { }

	public void OnAdClosedReturningToApp ()
	{
		InterstitialManager.LoadAd();
	}
}
