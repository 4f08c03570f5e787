// The scenes of the game, built in code with the fewest objects that their scripts look up, English
// captions and blank placeholder art. The build list order gives the scene indices.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		public static readonly string[] Cars = { "Compact", "Elegant", "Mountain", "Country", "Villain" };

		public static void Register()
		{
			RegisterArt();
			ServerAddresses();
			BrGlobals.playerName = Settings.Get("player-name");
			int.TryParse(Settings.Get("best-score"), out BrGlobals.bestScore);
			AdSdk.AdService.ProvidersFile = Settings.Get("ad-providers");
			EngineHost.AddScene("loader_aml", () => Loader("mainmenu", false, true));
			EngineHost.AddScene("consent", Consent);
			EngineHost.AddScene("banner", Banner);
			EngineHost.AddScene("interstitial", Interstitial);
			EngineHost.AddScene("policy", Policy);
			EngineHost.AddScene("loader_mm", () => Loader("mainmenu", false, false));
			EngineHost.AddScene("mainmenu", MainMenu);
			EngineHost.AddScene("loader", () => Loader("world", true, false));
			foreach (string car in Cars)
				EngineHost.AddScene("world_" + car, () => World(car));
			EngineHost.AddScene("logo", Logo);
		}
	}
}
