// The ad scenes: the consent screen, the banner scene (with immersive mode), the interstitial scene, and
// the interstitial that the first scene keeps for the levels.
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
			Object("banner").AddComponent<BannerAd>();
			Object("immersive").AddComponent<ImmersiveMode>();
		}

		static void Interstitial()
		{
			Object("interstitial").AddComponent<_InterstitialAd>();
		}

		static void FirstSceneAds()
		{
			Object("interstitial").AddComponent<_InterstitialAd>().DoNotDestroy = true;
		}
	}
}
