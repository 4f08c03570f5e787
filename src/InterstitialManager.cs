using UnityEngine;
using System;

public static class InterstitialManager
{
	private static bool isReady;
	/// <summary>
	/// Starts as DateTime.MinValue. The time elapsed since it is then huge, so the first
	/// interstitial is not held back by the minimum delay.
	/// </summary>
	private static DateTime lastOpened;
	private static string adUnitId;
	private static IInterstitialAdListener listener;

	public static bool IsReady { get { return isReady; } }

	public static DateTime LastOpened { get { return lastOpened; } }

	public static void Prepare( string interstitialAdUnitId, IInterstitialAdListener listener )
	{
		InterstitialManager.adUnitId = interstitialAdUnitId;
		InterstitialManager.listener = listener;
	}

	/// <summary>
	/// Shows an interstitial ad. Please check <see cref="InterstitialManager.IsReady"/> as a safety check.
	/// </summary>
	public static void OpenInterstitial()
	{
		isReady = false;
		AdSdk.AdService.ShowInterstitial( () =>
			{
				lastOpened = DateTime.Now;
				listener.OnAdShowingInterstitial();
			}, () => listener.OnAdClosedReturningToApp() );
	}

	/// <summary>
	/// Before attempting to show another ad, it is wise to check that the previous ad has been displayed. Attempts to load ads repeatedly in the absence of a <see cref="IInterstitialAdListener.OnAdRequestFailed"/> notification is not recommended as it might lead to suspension of ad privileges.
	/// </summary>
	public static void LoadAd()
	{
		AdSdk.AdService.LoadInterstitial( adUnitId, () =>
			{
				isReady = true;
				listener.OnAdReadyToShow( AdConsentManager.StoredConsent().MayShowPersonalizedAds );
			}, error => listener.OnAdRequestFailed( (AdRequestErrorCode)error ) );
	}

	/// <summary>
	/// Makes all parts resolvable by GC.
	/// </summary>
	public static void Free()
	{
		// Only readiness is reset. LastOpened is kept, so the minimum delay still counts from the
		// last ad after preparing again.
		isReady = false;
	}


	/// <summary>
	/// A separate type from BannerManager.AdRequestErrorCode, even though the values match.
	/// </summary>
	public enum AdRequestErrorCode
	{
		InternalError = 0,
		InvalidRequestOrAdUnitId = 1,
		NetworkError = 2,
		NoFill = 3,
	}

	/// <summary>
	/// _InterstitialAd queues the callbacks that start coroutines or request ads so they run on
	/// Unity's main thread.
	/// </summary>
	public interface IInterstitialAdListener
	{
		/// <summary>
		/// A request for an ad has failed
		/// </summary>
		/// <param name="errorCode">Error code.</param>
		void OnAdRequestFailed( AdRequestErrorCode errorCode );

		/// <summary>
		/// An ad has been loaded into memory and is ready to show. Can fire multiple times if Admob Network waits to fill slots with only running non-personalized ads.
		/// </summary>
		void OnAdReadyToShow( bool isPersonalized );

		/// <summary>
		/// The ad interstitial is going to open now.
		/// </summary>
		void OnAdShowingInterstitial();

		/// <summary>
		/// The user is about to leave the app after tapping on an ad interstitial.
		/// </summary>
		void OnAdClickedLeavingApp();

		/// <summary>
		/// The ad interstitial is about to close.
		/// </summary>
		void OnAdClosedReturningToApp();
	}
}
