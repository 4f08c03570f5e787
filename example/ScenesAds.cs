// The ad scenes: the consent screen, the banner scene (with immersive mode), the interstitial scene, and
// the game's own interstitial that the first scene keeps for the levels.
namespace Example
{
	public static partial class Scenes
	{
		const string Publisher = "pub-3940256099942544";

		static void Consent()
		{
			Object("consent").AddComponent<AdConsentExample>().AdmobPublisherIds = Publisher;
		}

		static void Banner()
		{
			BannerAd banner = Object("banner").AddComponent<BannerAd>();
			banner.MyAdUnit = Settings.Get("banner-ad-unit", banner.MyAdUnit);
			Object("immersive").AddComponent<ImmersiveMode>();
		}

		static void Interstitial()
		{
			_InterstitialAd ad = Object("interstitial").AddComponent<_InterstitialAd>();
			ad.MyInterstitialAdUnit = Settings.Get("interstitial-ad-unit", ad.MyInterstitialAdUnit);
		}

		static void FirstSceneAds()
		{
			AdmobScript admob = Object("AdmobScript").AddComponent<AdmobScript>();
			admob.MyInterstitialAdUnit = Settings.Get("interstitial-ad-unit", admob.MyInterstitialAdUnit);
		}
	}
}
