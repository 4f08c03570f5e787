/*
 * Exercises the server-facing code: the more-games list and its checksum, the rating link, the
 * house ad with its disk cache and placement, and the statistics requests. Each test points
 * Settings at file addresses in its own folder, filled by Serve and Image. Settings are cleared
 * before and after each test so no address carries over. Statistics go to an HttpListener whose
 * queries Sent compares.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading.Tasks;
using Example;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The servers are file:// addresses into a temp folder; statistics go to a listener on loopback.
	public class ServerTests : IDisposable
	{
		/// <summary>
		/// xUnit makes a new instance per test, so each test gets its own server folder.
		/// </summary>
		readonly string server = Fresh.NewDataFolder();

		public ServerTests() { Settings.Values.Clear(); }

		public void Dispose() { Settings.Values.Clear(); }

		string Url(string file) { return "file://" + Path.Combine(server, file); }

		void Serve(string file, string text) { File.WriteAllText(Path.Combine(server, file), text); }

		void Image(string file, int width, int height, bool noise = false)
		{
			// Zero bytes give a black image; noise fills them from a fixed seed, so the file is
			// large but the same on every run.
			var pixels = new byte[width * height * 3];
			if (noise)
				new System.Random(1).NextBytes(pixels);
			using (FileStream stream = File.Create(Path.Combine(server, file)))
				new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, 100);
		}

		void ServeAd()
		{
			// ad.txt names the image, which is looked up in the folder given with a trailing
			// slash.
			Settings.Set("housead", Url("ad.txt"));
			Settings.Set("housead-image", "file://" + server + "/");
			Serve("ad.txt", "wsha_ab12c.jpg");
			Image("wsha_ab12c.jpg", 320, 100);
		}

		// The shown ad's rectangle, top-left origin.
		static string Ad()
		{
			GUITexture ad = GameObject.Find("sField")?.GetComponent<GUITexture>();
			if (ad == null)
				return null;
			Rect r = ScreenReport.TopLeft(ad.GetScreenRect());
			return string.Join(",", new[] { r.x, r.y, r.width, r.height }.Select(Mathf.RoundToInt));
		}

		[Fact]
		public void TheMoreGamesListShowsTheMoreIconThatOpensItsPageAndHidesForGood()
		{
			Settings.Set("moregame", Url("moregame.json"));
			Settings.Set("moregame-md5", Url("moregame.md5"));
			Settings.Set("moregame-page", "http://127.0.0.1/more");
			Serve("moregame.json", "[{\"name\":\"Other game\"}]");
			Serve("moregame.md5", "1");
			string data = Fresh.NewDataFolder();
			Host host = Fresh.Menu(data, "loader_aml");
			Assert.Equal("Other game", MoreGameLoader.GameList[0]["name"]);
			host.Command("click more");
			host.Wait(0.1f);
			Assert.Contains("[open] http://127.0.0.1/more", host.Log);
			// Opening the page removes the icon, and a restart with the same data keeps it hidden
			// even though the list loads.
			Assert.Null(GameObject.Find("more"));
			Fresh.Menu(data, "loader_aml");
			Assert.NotNull(MoreGameLoader.GameList);
			Assert.Null(GameObject.Find("more"));
		}

		[Fact]
		public void TheRatingIconOpensItsPageAndHidesForGood()
		{
			Settings.Set("rate-page", "http://127.0.0.1/rate");
			string data = Fresh.NewDataFolder();
			Host host = Fresh.Menu(data);
			host.Command("click rate");
			host.Wait(0.1f);
			Assert.Contains("[open] http://127.0.0.1/rate", host.Log);
			Assert.Null(GameObject.Find("rate"));
			Fresh.Menu(data);
			Assert.Null(GameObject.Find("rate"));
		}

		[Fact]
		public void TheHouseAdShowsBelowItsReferenceSizedByTheScreenAndComesFromTheCacheNextTime()
		{
			ServeAd();
			string data = Fresh.NewDataFolder();
			Fresh.Start("mainmenu", data).Wait(0.1f);
			// On the default screen the 320 by 100 image is scaled to 238 by 74. It is cached
			// under its name without the wsha_ prefix.
			Assert.Equal("1016,146,238,74", Ad());
			Assert.True(File.Exists(Path.Combine(data, "ab12c.jpg")));
			File.Delete(Path.Combine(server, "wsha_ab12c.jpg"));
			// With the served file deleted, the cached copy still supplies the ad, shown at full
			// size on 1920 by 1080.
			Fresh.Start("mainmenu", data, 1920, 1080).Wait(0.1f);
			Assert.Equal("1562,218,320,100", Ad());
			// Without the image and its cache there is no ad.
			Fresh.Start("mainmenu").Wait(0.1f);
			Assert.Null(Ad());
		}

		[Theory]
		[InlineData(wsSuperAd.SuperAdModes.Smart, wsSuperAd.AlignModes.BottomLeft, "0,646,238,74")]
		[InlineData(wsSuperAd.SuperAdModes.Smart, wsSuperAd.AlignModes.Center, "-119,683,238,74")]
		[InlineData(wsSuperAd.SuperAdModes.Legacy, wsSuperAd.AlignModes.Left, "521,36,238,74")]
		[InlineData(wsSuperAd.SuperAdModes.TextureOnly, wsSuperAd.AlignModes.Center, null)]
		public void TheHouseAdIsPlacedByItsModeAndAlignment(wsSuperAd.SuperAdModes mode, wsSuperAd.AlignModes alignment, string rect)
		{
			ServeAd();
			Host host = Fresh.Start("mainmenu");
			wsSuperAd ad = GameObject.Find("_housead").GetComponent<wsSuperAd>();
			ad.AdMode = mode;
			ad.Alignment = alignment;
			host.Wait(0.1f);
			Assert.Equal(rect, Ad());
			// Only TextureOnly delivers the texture, 320 wide, without drawing sField.
			Assert.Equal(mode == wsSuperAd.SuperAdModes.TextureOnly ? 320 : 0, ad.deliveredTexture?.width ?? 0);
		}

		[Fact]
		public void ControlSizesBackAndEveryLevelStateSendOneRequestEachAndNoAddressSendsNone()
		{
			Host host = Fresh.Menu();
			void ControlSizes()
			{
				foreach (string button in new[] { "options", "control_sizes", "sizes_back" })
				{
					host.Command("click " + button);
					host.Wait(1.3f);
				}
			}
			ControlSizes();
			// Without a stats address, no request object is created.
			Assert.DoesNotContain(EngineHost.SceneObjects(), g => g.name == "wsBackgroundRequest");

			// Port 0 makes the system pick a free port; stopping at once leaves that port for
			// HttpListener.
			var tcp = new TcpListener(IPAddress.Loopback, 0);
			tcp.Start();
			string stats = "http://127.0.0.1:" + ((IPEndPoint)tcp.LocalEndpoint).Port + "/stats/";
			tcp.Stop();
			var requests = new List<string>();
			using var listener = new HttpListener();
			listener.Prefixes.Add(stats);
			listener.Start();
			Task.Run(async () =>
			{
				while (listener.IsListening)
				{
					HttpListenerContext context = await listener.GetContextAsync();
					// The list is filled on a pool thread, so every access to it holds the lock.
					lock (requests)
						requests.Add(context.Request.Url.Query);
					context.Response.Close();
				}
			});
			void Sent(params int[] states)
			{
				// A negative state stands for the app request, any other for a level state. Both
				// lists are sorted because requests may arrive out of order.
				string[] expected = states.Select(s => s < 0 ? "?t=a&g=bp3d&a=0" : "?t=l&g=bp3d&l=" + s).OrderBy(q => q).ToArray();
				// Waits up to 120 frames for enough requests, then 0.1 s more so that an extra
				// request fails the comparison.
				for (int i = 0; i < 120 && requests.Count < expected.Length; i++)
					host.Wait(1f / 60f);
				host.Wait(0.1f);
				lock (requests)
				{
					Assert.Equal(expected, requests.OrderBy(q => q));
					requests.Clear();
				}
			}
			Settings.Set("stats", stats);
			host = Fresh.Menu();
			ControlSizes();
			Sent(-1);

			GlobalInit.GameState.LoadCar = GlobalInit.GameState.LoadMission = GlobalInit.GameState.LoadAsEasy = 1;
			PlayerPrefs.SetInt("FirstStart", 3);
			host.Start("world_Compact");
			host.Wait(3.2f);
			Sent((int)LevelLogState.Start);
			host.Command("press throttle 1.5");
			host.Command("press brake 1.5");
			host.Wait(6.2f);
			Sent((int)LevelLogState.Success);
			host.Command("click Restart");
			host.Wait(3.2f);
			// Restart after a success sends its own state, then Start for the new run.
			Sent((int)LevelLogState.RestartOnSuccess, (int)LevelLogState.Start);
			host.Command("key Escape");
			host.Command("click Restart");
			host.Wait(3.2f);
			Sent((int)LevelLogState.RestartOnPause, (int)LevelLogState.Start);
			host.Command("key Escape");
			host.Command("click Exit");
			Sent((int)LevelLogState.Cancel);

			GlobalInit.GameState.LoadAsEasy = 0;
			host.Start("world_Compact");
			host.Wait(3.2f);
			host.Command("press throttle 8");
			host.Wait(2f);
			Sent((int)LevelLogState.Start, (int)LevelLogState.Fail);
			host.Command("click Restart");
			Sent((int)LevelLogState.RestartOnFail, (int)LevelLogState.Start);
		}

		[Fact]
		public void ChecksumDecidesTheListDownloadAndTheCacheOutlivesTheServer()
		{
			Settings.Set("moregame", Url("moregame.json"));
			Settings.Set("moregame-md5", Url("moregame.md5"));
			string data = Fresh.NewDataFolder(), cached = Path.Combine(data, "moregame", "moregame.json");
			Host Run(string folder)
			{
				Host host = Fresh.Start("loader_aml", folder);
				host.Wait(0.1f);
				return host;
			}
			Serve("moregame.json", "[1]");
			Serve("moregame.md5", "1");
			// The first run downloads the list and caches it.
			Assert.Contains("[log] MoreGame check done!", Run(data).Log);
			Assert.Equal("[1]", File.ReadAllText(cached));
			Serve("moregame.json", "[2]");
			// The checksum is unchanged, so the changed list is not downloaded.
			Assert.Contains("[log] allreay the latest! No need to update!", Run(data).Log);
			Assert.Equal("[1]", File.ReadAllText(cached));
			Serve("moregame.md5", "2");
			Run(data);
			Assert.Equal("[2]", File.ReadAllText(cached));
			File.Delete(Path.Combine(server, "moregame.md5"));
			// Without the checksum file the check fails, yet games are still offered from the
			// cache; a new data folder has no cache and so no games.
			Assert.Contains(Run(data).Log, line => line.StartsWith("[log] check md5 failed"));
			Assert.True(MoreGameChecker.HasGames);
			Run(Fresh.NewDataFolder());
			Assert.False(MoreGameChecker.HasGames);
		}

		[Fact]
		public void AdCacheKeepsOneSmallJpegASlot()
		{
			Host host = Fresh.Start();
			Image("wsha_ab12c.jpg", 320, 100);
			Image("wsha_ab12d.jpg", 300, 120);
			Image("wsha_zz99a.jpg", 700, 700, true);
			Image("wsha_ab12e.jpg", 20, 20);
			foreach (string name in new[] { "wsha_ab12c.jpg", "wsha_ab12d.jpg", "wsha_zz99a.jpg", "wsha_ab12e.jpg" })
				GlobalInit.ToAdCache(new WWW(Url(name)));
			// Of the four images, only ab12d.jpg is left on disk.
			Assert.Equal(new[] { "ab12d.jpg" }, Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath, "*.jpg"), Path.GetFileName));
			// A name with no cached file still yields a texture, two pixels wide.
			Assert.Equal(2, GlobalInit.FromAdCache("wsha_ab12c.jpg").width);
			Assert.Equal(300, GlobalInit.FromAdCache("wsha_ab12d.jpg").width);
		}
	}
}
