/*
 * Tests of the ad consent screen, banner, interstitial and immersive mode, each driving the game
 * through a Host and reading the lines it logs and the controls of the last drawn GUI frame. The
 * constructor zeroes the ad managers' hidden statics, and Fresh.Start clears the game's own
 * statics, so every test starts from a clean process state. Next reads the log incrementally
 * through the static mark, which no constructor resets, so a test that uses Next sets mark to 0
 * first.
 */
using System;
using System.Linq;
using System.Reflection;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class AdTests
	{
		// The ad managers' statics as a new process has them (the last opened interstitial above all).
		public AdTests()
		{
			// xUnit builds a new instance of the class for every test, so this reset runs before
			// each one: value-typed fields get their default (Activator.CreateInstance gives 0 or
			// false) and reference fields get null.
			foreach (Type type in new[] { typeof(BannerManager), typeof(InterstitialManager), typeof(AppManager) })
				foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.NonPublic))
					f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
		}

		/// <summary>
		/// Index in host.Log of the first line Next has not yet returned; it outlives a test, so
		/// each new host's log needs it reset.
		/// </summary>
		static int mark;

		// The lines printed since the last call.
		static string[] Next(Host host)
		{
			string[] lines = host.Log.Skip(mark).ToArray();
			mark = host.Log.Count;
			return lines;
		}

		/// <summary>
		/// Single throws when no control, or more than one, starts with the prefix, so a bare call
		/// such as the one on the next-but-one line still asserts that exactly one such control was
		/// drawn.
		/// </summary>
		static GUI.Control Control(string text) { return GUI.LastFrame.Single(c => c.Text.StartsWith(text)); }

		[Fact]
		public void ConsentIsAskedStoredAskedAgainAndReadAfterARestart()
		{
			// The same folder goes to the second Fresh.Start below, so the stored answer survives
			// the restart.
			string data = Fresh.NewDataFolder();
			Host host = Fresh.Start("consent", data);
			host.Wait(0.6f);
			Assert.Contains("[ad] consent info: location requires consent, not answered", host.Log);
			Assert.Contains("You need to give your consent", Control("Current ad consent information").Text);
			Control("No ad technology providers are currently known");
			host.Command("click No, show me generic ads");
			Assert.Contains("[ad] consent stored: non-personalized", host.Log);
			Control("\n\nThe game will start in 20 seconds");
			host.Command("click I want to change my consent..");
			host.Command("click Yes, show me relevant ads only");
			Assert.Contains("[ad] consent stored: personalized", host.Log);
			// After the restart the answer must come from stored data: the info reads answered,
			// and no choice button starting with Yes is drawn.
			host = Fresh.Start("consent", data);
			host.Wait(0.6f);
			Assert.Contains("[ad] consent info: location requires consent, answered", host.Log);
			Assert.Contains("You selected personalized ads.", Control("Current ad consent information").Text);
			Control("\n\nThe game will start in");
			Assert.DoesNotContain(GUI.LastFrame, c => c.Text.StartsWith("Yes"));
		}

		[Fact]
		public void BannerLoadsHidesPausesRebuildsOnRotationAndRetriesAMinuteAfterAFailure()
		{
			Host host = Fresh.Start("banner");
			host.Wait(0.6f);
			// This host's log starts empty, but mark may still hold a count from an earlier test.
			mark = 0;
			// Only banner lines are compared, since other ad and log lines are printed at the same
			// start.
			Assert.Equal(new[] { "[ad] banner prepared: SMART_BANNER, gravity -81", "[ad] banner shown", "[ad] banner loaded" }, Next(host).Where(l => l.StartsWith("[ad] banner")));
			BannerAd banner = UnityEngine.Object.FindObjectOfType<BannerAd>();
			// Disabling the component hides the banner and enabling it shows it again; the pause
			// and resume then add their own lines, in the order checked below.
			banner.enabled = false;
			Assert.False(BannerManager.IsBannerShowing());
			banner.enabled = true;
			EngineHost.SetPause(true);
			EngineHost.SetPause(false);
			host.Wait(0.6f);
			Assert.Equal(new[] { "[ad] banner hidden", "[ad] banner shown", "[ad] banner paused", "[ad] banner resumed", "[ad] banner loaded" }, Next(host).Where(l => l.StartsWith("[ad] banner")));
			// An empty unit id makes the banner rebuilt by the orientation change fail; the
			// unfiltered log here must be exactly these five lines.
			banner.MyAdUnit = "";
			Screen.orientation = ScreenOrientation.Portrait;
			host.Wait(0.6f);
			Assert.Equal(new[] { "[log] Screen orientation changed, reinitializing dynamic banner..", "[ad] banner prepared: SMART_BANNER, gravity -81", "[ad] banner shown", "[ad] banner failed: InvalidRequestOrAdUnitId", "[log] Retrying to load banner ad in 60 sec.." }, Next(host));
			// The retry fires neither early nor late: nothing after 59 s, the retry line after the
			// 60th.
			host.Wait(59f);
			Assert.Empty(Next(host));
			host.Wait(1f);
			Assert.Equal(new[] { "[log] Retrying to load banner ad now." }, Next(host));
		}

		[Fact]
		public void AMalformedInterstitialIdFailsAsAnInvalidRequestAndRetriesAfterAMinute()
		{
			Host host = Fresh.Start("interstitial");
			_InterstitialAd ad = UnityEngine.Object.FindObjectOfType<_InterstitialAd>();
			// The malformed id is set before ReInit, so the request made after it uses this id.
			ad.MyInterstitialAdUnit = "ca-app-pub-123";
			ad.ReInit();
			host.Wait(0.6f);
			Assert.NotNull(Control("Ad request failed with error InvalidRequestOrAdUnitId"));
			Assert.Contains("[log] Retrying to load interstitial ad in 60 sec..", host.Log);
		}

		[Fact]
		public void InterstitialOpensWhenReadyNotAgainWithinTheDelayAndLoadsTheNextAfterClosing()
		{
			Host host = Fresh.Start("interstitial");
			host.Wait(0.6f);
			Assert.Contains("[ad] interstitial loaded", host.Log);
			host.Command("click Show Interstitial");
			Assert.Contains("[ad] interstitial opened", host.Log);
			Assert.False(Control("Not yet loaded..").Enabled);
			// Skip(2) drops the first loaded and opened lines, so exactly closed and then a new
			// load must follow them.
			host.Wait(3.6f);
			Assert.Equal(new[] { "[ad] interstitial closed", "[ad] interstitial loaded" }, host.Log.Where(l => l.StartsWith("[ad]")).Skip(2));
			Assert.False(Control("Not ready (").Enabled);
			// A second click after closing must not open another ad within the delay, so opened is
			// still logged only once.
			host.Command("click 125 270");
			Assert.Single(host.Log, "[ad] interstitial opened");
			host.Command("click Open Interstitial Scene");
			Assert.Equal("[scene] interstitial", host.Log.Last(l => l.StartsWith("[scene]")));
			host.Command("click Open Separate Banner Scene");
			Assert.Equal("banner", EngineHost.LoadedScene);
		}

		[Fact]
		public void TheGamesInterstitialOpensInALevelsPauseAndFailureAfterItsDelayInRealTime()
		{
			Host host = Fresh.Start();
			host.Start();
			host.Wait(3.5f);
			Assert.Equal("mainmenu", EngineHost.LoadedScene);
			Assert.DoesNotContain(GUI.LastFrame, c => c.Kind == "Button");
			// A pause after 3.2 s in the level opens the interstitial between 0.4 and 0.6 s later,
			// which shows its delay is counted from the pause.
			host.Start("world_Compact");
			host.Wait(3.2f);
			host.Command("key Escape");
			host.Wait(0.4f);
			Assert.DoesNotContain("[ad] interstitial opened", host.Log);
			host.Wait(0.2f);
			Assert.Contains("[ad] interstitial opened", host.Log);
			host.Wait(3.6f);
			Assert.Equal(new[] { "[ad] interstitial loaded", "[ad] interstitial opened", "[ad] interstitial closed", "[ad] interstitial loaded" }, host.Log.Where(l => l.StartsWith("[ad] interstitial")));
			host.Command("click Continue");
			// Driving on after Continue must bring the level's failure, which opens a second
			// interstitial.
			host.Command("press throttle 8");
			host.Wait(2f);
			Assert.Equal(2, host.Log.Count(l => l == "[ad] interstitial opened"));
		}

		[Fact]
		public void ImmersiveModeIsSetOnEnableAndResumeAndSecondCopiesLeaveItAndTheBannerOn()
		{
			Host host = Fresh.Start("banner");
			Assert.Single(host.Log, "[ad] immersive mode on");
			ImmersiveMode first = UnityEngine.Object.FindObjectOfType<ImmersiveMode>();
			// A banner kept across scenes, as its DoNotDestroy keeps it.
			UnityEngine.Object.DontDestroyOnLoad(UnityEngine.Object.FindObjectOfType<BannerAd>().gameObject);
			// Pausing alone does not set the mode again; only the resume does, bringing the count
			// to two.
			EngineHost.SetPause(true);
			Assert.Single(host.Log, "[ad] immersive mode on");
			EngineHost.SetPause(false);
			Assert.Equal(2, host.Log.Count(l => l == "[ad] immersive mode on"));
			// Restarting the scene brings second copies of the banner and mode scripts: they
			// neither switch the mode off nor hide the banner, and only the first instance of each
			// remains.
			host.Start("banner");
			host.Wait(0.1f);
			Assert.DoesNotContain("[ad] immersive mode off", host.Log);
			Assert.DoesNotContain("[ad] banner hidden", host.Log);
			Assert.Single(UnityEngine.Object.FindObjectsOfType<BannerAd>());
			Assert.Same(first, UnityEngine.Object.FindObjectsOfType<ImmersiveMode>().Single());
		}
	}
}
