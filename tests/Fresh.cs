// A fresh start of the game for each test: a new data folder, a new host, and the game's static
// caches cleared as a new process would have them.
using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
	public static class Fresh
	{
		public static string NewDataFolder()
		{
			string dir = Path.Combine(Path.GetTempPath(), "parking-tests", Guid.NewGuid().ToString("N"));
			Directory.CreateDirectory(dir);
			return dir;
		}

		public static void ClearStatics()
		{
			foreach (Type type in new[] { typeof(GlobalInit.Setting), typeof(GlobalInit.GameState) })
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
					f.SetValue(null, null);
			// The servers' scripts, as their classes start; MoreGameChecker takes its addresses from
			// BrGlobals, which the host sets from Settings.
			Type checker = typeof(MoreGameChecker);
			BindingFlags hidden = BindingFlags.Static | BindingFlags.NonPublic;
			checker.GetField("initialized", hidden).SetValue(null, false);
			checker.GetField("LocalPath", hidden).SetValue(null, null);
			checker.GetField("gameListUrl", hidden).SetValue(null, BrGlobals.MORE_GAME_URL);
			checker.GetField("gameListMd5Url", hidden).SetValue(null, BrGlobals.MORE_GAME_MD5_URL);
			MoreGameChecker.HasGames = false;
			MoreGameLoader.GameList = null;
			MoreGameLoader.Instance = null;
			MoreGameIcon.shouldUpdate = RateGameIcon.shouldUpdate = false;
		}

		// A host on a new data folder, or on the given one for a restart.
		public static Host Start(string scene = null, string data = null, int width = 1280, int height = 720, SystemLanguage language = SystemLanguage.English)
		{
			var host = new Host(width, height, language, data ?? NewDataFolder());
			ClearStatics();
			if (scene != null)
				host.Start(scene);
			return host;
		}

		// A start from scene that has seen the quality notice, with the given stored values, waited until the
		// main menu has flown in.
		public static Host Menu(string data = null, string scene = "mainmenu", params (string key, int value)[] prefs)
		{
			Host host = Start(null, data);
			PlayerPrefs.SetInt("YouKnowAboutQuality", 1);
			foreach (var pref in prefs)
				PlayerPrefs.SetInt(pref.key, pref.value);
			host.Start(scene);
			for (int i = 0; i < 100 && EngineHost.LoadedScene != "mainmenu"; i++)
				host.Wait(0.1f);
			host.Wait(1.5f);
			return host;
		}

		// A mission of a car's world started as the loader leaves it, after setup has set what else it needs.
		public static Host World(int car, int mission, bool easy, Action setup, string data = null, SystemLanguage language = SystemLanguage.English)
		{
			Host host = Start(null, data, language: language);
			GlobalInit.GameState.LoadCar = car;
			GlobalInit.GameState.LoadMission = mission;
			GlobalInit.GameState.LoadAsEasy = easy ? 1 : 0;
			setup?.Invoke();
			host.Start("world_" + Scenes.Cars[car - 1]);
			return host;
		}

		// What `show` prints, after checking that no error was logged since the last look.
		public static string Screen(Host host)
		{
			Assert.DoesNotContain(host.Log, l => l.StartsWith("[error]"));
			host.Log.Clear();
			host.Show();
			return string.Join("\n", host.Log);
		}
	}
}
