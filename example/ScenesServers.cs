// The parts that talk to the game's servers: their addresses from the options, the more-games check
// in the first scene, and the main menu's more-games and rating icons and house ad.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		// Before the first scene loads: MoreGameChecker copies its two addresses when its class starts.
		static void ServerAddresses()
		{
			BrGlobals.MORE_GAME_URL = Settings.Get("moregame");
			BrGlobals.MORE_GAME_MD5_URL = Settings.Get("moregame-md5");
			BrGlobals.MORE_GAME_PAGE_URL = Settings.Get("moregame-page");
			BrGlobals.RATE_GAME_URL = Settings.Get("rate-page");
		}

		static void FirstSceneServers()
		{
			Object("_moregamechecker").AddComponent<MoreGameChecker>();
		}

		// The More icon stays inactive until the loader has read a list with games in it.
		static void MenuServers(MainMenuController menu)
		{
			GameObject more = menu.mainMenu.More.gameObject;
			more.AddComponent<MoreGameIcon>();
			more.SetActive(false);
			menu.mainMenu.Fakkebuk.gameObject.AddComponent<RateGameIcon>();
			GameObject moreGames = Object("_moregames");
			moreGames.AddComponent<MoreGameLoader>();
			moreGames.AddComponent<MoreGameObserver>().moreButtons = new[] { more };
			menu.mainMenu.AdSet = Texture("AdSet", 0.98f, 0.8f, 0f, 0f);
			wsSuperAd ad = Object("_housead").AddComponent<wsSuperAd>();
			ad.ReferenceField = menu.mainMenu.AdSet;
			ad.ca = Settings.Get("housead");
			ad.caa = Settings.Get("housead-image");
		}
	}
}
