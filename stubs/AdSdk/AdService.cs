// Stand-in for the mobile ad SDK: banner and interstitial requests answered on a later frame without
// serving ads, consent kept in the player preferences, immersive mode; every event goes to the host's output.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;

namespace AdSdk
{
	public enum AdError { InvalidRequestOrAdUnitId = 1 }

	public static class AdService
	{
		const float AnswerSeconds = 0.5f;
		const float InterstitialSeconds = 3f;
		static readonly Regex adUnitId = new Regex(@"^ca-app-pub-\d{16}/\d{10}$");
		static Runner runner;

		// The state lives on a hidden object that the engine loop updates; a host reset destroys the object
		// (not its components), as a new start of the program would.
		sealed class Runner : MonoBehaviour
		{
			internal readonly Dictionary<string, (float at, Action answer)> pending = new Dictionary<string, (float, Action)>();
			internal bool bannerShowing, interstitialLoaded, eeaUser;

			void Update()
			{
				foreach (string key in pending.Keys.ToArray())
					if (pending.TryGetValue(key, out var p) && p.at <= Time.realtimeSinceStartup)
					{
						pending.Remove(key);
						p.answer();
					}
			}
		}

		static Runner State
		{
			get
			{
				if (runner == null || runner.gameObject == null)
				{
					var go = new GameObject("AdSdk");
					UnityEngine.Object.DontDestroyOnLoad(go);
					runner = go.AddComponent<Runner>();
				}
				return runner;
			}
		}

		static void Report(string line) { EngineHost.Print("[ad] " + line); }

		// A newer request of the same kind replaces one still waiting for its answer.
		static void Later(string kind, float seconds, Action answer) { State.pending[kind] = (Time.realtimeSinceStartup + seconds, answer); }

		static void Load(string kind, string unitId, Action loaded, Action<AdError> failed)
		{
			bool valid = unitId != null && adUnitId.IsMatch(unitId);
			Later(kind, AnswerSeconds, () =>
			{
				Report(kind + (valid ? " loaded" : " failed: " + AdError.InvalidRequestOrAdUnitId));
				if (valid)
					loaded();
				else
					failed(AdError.InvalidRequestOrAdUnitId);
			});
		}

		public static void PrepareBanner(string size, int gravity)
		{
			State.pending.Remove("banner");
			State.bannerShowing = false;
			Report("banner prepared: " + size + ", gravity " + gravity);
		}

		public static void LoadBanner(string unitId, Action loaded, Action<AdError> failed) { Load("banner", unitId, loaded, failed); }

		public static bool BannerShowing { get { return State.bannerShowing; } }

		public static void ShowBanner(bool show)
		{
			if (State.bannerShowing != show)
				Report(show ? "banner shown" : "banner hidden");
			State.bannerShowing = show;
		}

		public static void PauseBanner(bool pause) { Report(pause ? "banner paused" : "banner resumed"); }

		public static void LoadInterstitial(string unitId, Action loaded, Action<AdError> failed)
		{
			Load("interstitial", unitId, () =>
			{
				State.interstitialLoaded = true;
				loaded();
			}, failed);
		}

		// Opens the loaded interstitial: opened is called at once, closed a few seconds of real time later.
		public static void ShowInterstitial(Action opened, Action closed)
		{
			if (!State.interstitialLoaded)
			{
				Report("interstitial not loaded");
				return;
			}
			State.interstitialLoaded = false;
			Report("interstitial opened");
			opened();
			Later("close", InterstitialSeconds, () =>
			{
				Report("interstitial closed");
				closed();
			});
		}

		// Consent needs no network here: the answer is the stored one, the location the simulated one (only a
		// debug build simulates; the real location is unknown and taken as not requiring consent).
		public static void RequestConsent(bool simulateEeaUser, Action answered)
		{
			State.eeaUser = simulateEeaUser && Debug.isDebugBuild;
			Later("consent", AnswerSeconds, () =>
			{
				Report("consent info: location " + (LocationRequiresConsent ? "requires" : "does not require") + " consent, " + (HasConsented ? "answered" : "not answered"));
				answered();
			});
		}

		public static bool HasConsented { get { return PlayerPrefs.GetInt("adsdk_consent") == 1; } }
		public static bool PersonalizedConsent { get { return PlayerPrefs.GetInt("adsdk_personalized") == 1; } }
		public static bool UnderAgeOfConsent { get { return PlayerPrefs.GetInt("adsdk_underage") == 1; } }
		public static bool LocationRequiresConsent { get { return State.eeaUser; } }

		// The file that stands in for the network's provider list, one "id|name|url" line per ad provider;
		// none when unset.
		public static string ProvidersFile;

		public static string Providers { get { return string.IsNullOrEmpty(ProvidersFile) ? string.Empty : System.IO.File.ReadAllText(ProvidersFile); } }

		public static void SetConsent(bool personalized, bool underAge)
		{
			PlayerPrefs.SetInt("adsdk_consent", 1);
			PlayerPrefs.SetInt("adsdk_personalized", personalized ? 1 : 0);
			PlayerPrefs.SetInt("adsdk_underage", underAge ? 1 : 0);
			Report("consent stored: " + (personalized ? "personalized" : "non-personalized") + (underAge ? ", under age" : ""));
		}

		public static void SetImmersiveMode(bool on) { Report(on ? "immersive mode on" : "immersive mode off"); }
	}
}
