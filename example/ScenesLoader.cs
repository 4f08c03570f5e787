// The loaders: "loader_aml" (the first scene) and "loader_mm" load the main menu, "loader" the chosen
// car's world.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Loader(string level, bool levelLoader, bool first)
		{
			Object("camera").AddComponent<Camera>().tag = "MainCamera";
			LoadingController loading = Object("_loader").AddComponent<LoadingController>();
			loading.LevelToLoad = level;
			loading.isLevelLoader = levelLoader;
			loading.applyQualityLevel = true;
			loading.FontLD = loading.FontMD = loading.FontHD = Font;
			loading.caption = new LoadingController.Caption { English = "Loading", German = "Lade", French = "Chargement", Russian = "Загрузка" };
			Object("indicator").AddComponent<RectTransform>().gameObject.AddComponent<LoadIndicator>();
			// What the game's first scene keeps across scenes (the interstitial, the more-games check).
			if (first)
			{
				FirstSceneAds();
				FirstSceneServers();
			}
		}
	}
}
