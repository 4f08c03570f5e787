/*
 * Drives the main menu through a Host and checks which pages are on screen, what their captions
 * say and what survives a restart. Page changes take time to complete, so Open waits 1.3 s by
 * default after its click. Passing the same data folder to Fresh.Menu again starts anew over the
 * saved state. The extra name and value pairs preset stored values such as ranks.
 */
using System.Linq;
using Example;
using UnityEngine;
using Xunit;

namespace Tests
{
	public class MenuTests
	{
		static void Open(Host host, string button, float wait = 1.3f)
		{
			host.Command("click " + button);
			host.Wait(wait);
		}

		static string Caption(string name) { return GameObject.Find(name).GetComponent<GUIText>().text; }

		static bool OnScreen(string name)
		{
			// An element counts only if it exists and its screen rectangle overlaps the whole
			// screen, so a page moved off screen reads as hidden.
			return ScreenReport.Elements().Any(e => e.name == name && e.GetScreenRect().Overlaps(new Rect(0, 0, Screen.width, Screen.height)));
		}

		// Clicks a texture at a fraction of its width, at its middle height.
		static void ClickAt(Host host, string name, float fraction)
		{
			// The rectangle is turned to a top-left origin first; Invariant keeps the decimal
			// point a dot in any culture.
			Rect r = ScreenReport.TopLeft(GameObject.Find(name).GetComponent<GUITexture>().GetScreenRect());
			host.Command(System.FormattableString.Invariant($"click {r.x + r.width * fraction} {r.center.y}"));
		}

		[Fact]
		public void QualityNoticeShowsOnFirstStartOnly()
		{
			string data = Fresh.NewDataFolder();
			Host host = Fresh.Start("mainmenu", data);
			host.Wait(0.2f);
			// A click at 0.2 s does not close the notice; only the click one second later removes
			// it.
			host.Command("click notice_quality(Clone)");
			Assert.True(OnScreen("notice_quality(Clone)"));
			host.Wait(1f);
			host.Command("click notice_quality(Clone)");
			Assert.Null(GameObject.Find("notice_quality(Clone)"));
			// The menu buttons arrive only after the notice has gone, within 1.3 s.
			Assert.False(OnScreen("start"));
			host.Wait(1.3f);
			Assert.True(OnScreen("start") && OnScreen("exit"));

			// With the same data folder, the notice is not shown a second time.
			Fresh.Menu(data);
			Assert.Null(GameObject.Find("notice_quality(Clone)"));
			Assert.True(OnScreen("start"));
		}

		[Fact]
		public void StartAndOptionsOpenTheirPagesAndEscapeComesBack()
		{
			Host host = Fresh.Menu();
			Open(host, "start");
			Assert.True(OnScreen("car_name") && OnScreen("car_start"));
			Assert.False(OnScreen("start"));
			Open(host, "car_back");
			Open(host, "options");
			Assert.True(OnScreen("sound") && OnScreen("options_back"));
			// Escape on a subpage goes back one page and does not quit.
			host.Command("key Escape");
			host.Wait(1.3f);
			Assert.True(OnScreen("options") && !OnScreen("sound"));
			Assert.False(host.Quit);
		}

		[Theory]
		[InlineData("click exit")]
		[InlineData("key Escape")]
		public void ExitOrEscapeQuits(string command)
		{
			Host host = Fresh.Menu();
			// On the main page both quit at once and log [quit].
			host.Command(command);
			Assert.True(host.Quit);
			Assert.Contains("[quit]", host.Log);
		}

		[Fact]
		public void OptionsSwitchAndAreKeptAcrossARestart()
		{
			string data = Fresh.NewDataFolder();
			Host host = Fresh.Menu(data);
			Open(host, "options");
			AudioSource music = GameObject.Find("camera").GetComponent<AudioSource>();
			// A new data folder starts with the music off.
			Assert.False(music.isPlaying);
			foreach (string name in new[] { "sound", "music_switch", "quality", "quality_switch", "input_switch", "mirror_switch", "auto_reverse" })
				host.Command("click " + name);
			Assert.True(music.isPlaying);
			// Clicking the name label toggles music just as the switch does.
			host.Command("click music");
			Assert.False(music.isPlaying);
			host.Command("click input");
			host.Command("click input_switch");
			host.Command("click quality");
			host.Command("click quality");
			string[] names = { "sound_switch", "music_switch", "quality_switch", "input_switch", "mirror_switch", "auto_reverse_switch" };
			string[] expected = { "On", "Off", "Low", "Wheel", "On", "On" };
			Assert.Equal(expected, names.Select(Caption));

			// A fresh start on the same data folder reads all six back, both as captions and as
			// setting values.
			Open(Fresh.Menu(data), "options");
			Assert.Equal(expected, names.Select(Caption));
			Assert.Equal(new[] { 1, 0, 0, 0, 1, 1 }, new[] { GlobalInit.Setting.Sound, GlobalInit.Setting.Music, GlobalInit.Setting.Quality, GlobalInit.Setting.InputHud, GlobalInit.Setting.MirrorHud, GlobalInit.Setting.AutoReverse });
		}

		[Theory]
		[InlineData(1)]
		[InlineData(0)]
		public void AChangedQualityReloadsOnlyWithSysMem(int sysMem)
		{
			Host host = Fresh.Menu(null, "mainmenu", ("sysValidMem", sysMem));
			Open(host, "options");
			host.Command("click quality_switch");
			host.Command("click options_back");
			// With sysValidMem 1, quality becomes 1 and leaving options reloads through loader_mm;
			// with 0, quality stays 0 and there is no reload.
			Assert.Equal(sysMem == 1, host.Log.Contains("[scene] loader_mm"));
			Assert.Equal(sysMem, GlobalInit.Setting.Quality);
			if (sysMem == 0)
			{
				host.Wait(1.3f);
				Assert.True(OnScreen("start"));
			}
		}

		[Fact]
		public void ControlSizesStepByTheThirdsOfTheirButtons()
		{
			string data = Fresh.NewDataFolder();
			Host host = Fresh.Menu(data);
			Open(host, "options");
			Open(host, "control_sizes", 0.6f);
			GUITexture gas = GameObject.Find("gas").GetComponent<GUITexture>();
			Assert.Equal(179f, gas.pixelInset.width);
			Assert.Equal("0", Caption("button_size_value"));
			// A click in the left part lowers the value, the middle leaves it and the right raises
			// it: two left clicks give -2, one right click on the wheel gives +1.
			ClickAt(host, "button_size", 0.1f);
			ClickAt(host, "button_size", 0.1f);
			ClickAt(host, "button_size", 0.5f);
			ClickAt(host, "wheel_size", 0.9f);
			Assert.Equal("-2", Caption("button_size_value"));
			Assert.Equal("+1", Caption("wheel_size_value"));
			// At -2 the gas button is 18 pixels narrower, 9 a step, and the wheel drawn in the
			// last frame is 393 wide.
			Assert.Equal(161f, gas.pixelInset.width);
			Assert.Contains(GUI.LastFrame, c => c.Text == "wheel" && c.Rect.width == 393f);
			Open(host, "sizes_back");
			Assert.True(OnScreen("sound") && !OnScreen("button_size"));

			// The sizes are stored, so a restart shows the same values.
			Fresh.Menu(data);
			Assert.Equal("-2", Caption("button_size_value"));
			Assert.Equal("+1", Caption("wheel_size_value"));
		}

		[Fact]
		public void CreditsShowAndBackReturnsToTheMenu()
		{
			Host host = Fresh.Menu();
			Open(host, "credits", 1f);
			Assert.True(new[] { "credits_title", "credits_made_by", "credits_team", "credits_back" }.All(OnScreen));
			// The credits replace the main page, logo included.
			Assert.False(OnScreen("start") || OnScreen("logo_a"));
			Open(host, "credits_back");
			Assert.True(OnScreen("start") && !OnScreen("credits_team"));
		}

		[Fact]
		public void CarsWrapAndUnlockByTheStarsOfTheCarBefore()
		{
			// Four normal Compact missions at 3 make 12 stars, which unlock Elegant; Elegant's one
			// easy mission at 2 gives Mountain its 2 of 9.
			Host host = Fresh.Menu(null, "mainmenu", ("Compact1", 3), ("Compact2", 3), ("Compact3", 3), ("Compact4", 3), ("Elegant_easy_1", 2));
			Open(host, "start");
			string Car()
			{
				string start = Caption("car_start");
				// Stars are shown only for an unlocked car, whose button reads Start; for a locked
				// car the button caption carries the progress.
				return Caption("car_name") + " " + start + (start == "Start" ? " " + Caption("car_stars_attachedText") : "");
			}
			Assert.Equal("Compact Start 12/90", Car());
			var seen = new System.Collections.Generic.List<string>();
			foreach (string step in new[] { "car_previous", "car_next", "car_next", "car_next" })
			{
				host.Command("click " + step);
				host.Wait(0.5f);
				seen.Add(Car());
			}
			// Previous from Compact wraps round to Villain, locked at 0 of 12.
			Assert.Equal(new[] { "Villain Locked (0/12)", "Compact Start 12/90", "Elegant Start 2/90" }, seen.Take(3));
			Assert.Equal("Mountain Locked (2/9)", seen[3]);
		}

		[Fact]
		public void MissionsShowTheirMedalsAndStartTheLoader()
		{
			Host host = Fresh.Menu(null, "mainmenu", ("Compact_easy_1", 1), ("Compact_easy_8", 4), ("Compact3", 3));
			Open(host, "start");
			Open(host, "car_start");
			// Easy: rank 1 plus rank 4 counted as 3 make 4 of 36; normal: the one rank 3 makes 3
			// of 54.
			Assert.Equal("4/36 3/54", Caption("easy_stars_attachedText") + " " + Caption("normal_stars_attachedText"));
			Open(host, "easy", 1.5f);
			Assert.Equal("Compact's Missions - Easy", Caption("missions"));
			// Joins the enabled medal textures of a slot in bronze, silver, gold, perfect order;
			// lit and unlit medals use different texture names.
			string Medals(string slot) { return string.Join(" ", new[] { "bronze", "silver", "gold", "perfect" }.Select(m => GameObject.Find(m + "_" + slot).GetComponent<GUITexture>()).Where(t => t.enabled).Select(t => t.texture.name)); }
			Assert.Equal("medal medal_off gold_off", Medals("a"));
			host.Command("click missions_next");
			host.Command("click missions_next");
			// Each click moves on three missions, from 1 to 4 to 7, so slot b holds mission 8.
			Assert.Equal("7", Caption("mission_a"));
			Assert.Equal("medal medal gold perfect", Medals("b"));
			host.Command("click mission_b");
			Assert.Equal(new[] { 1, 8, 1 }, new[] { GlobalInit.GameState.LoadCar, GlobalInit.GameState.LoadMission, GlobalInit.GameState.LoadAsEasy });
			Assert.Contains("[scene] loader", host.Log);
			string caption = null;
			// Samples the loader caption every 1/60 s, at most 300 times, until the world scene
			// loads; the last caption seen must be 100%.
			for (int i = 0; i < 300 && !host.Log.Contains("[scene] world_Compact"); i++)
			{
				caption = Caption("dynamicTextField");
				host.Wait(1f / 60f);
			}
			Assert.Equal("Loading 100%", caption);
			Assert.Contains("[scene] world_Compact", host.Log);
		}
	}
}
