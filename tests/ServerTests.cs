using System;
using System.IO;
using Example;
using StbImageWriteSharp;
using UnityEngine;
using Xunit;

namespace Tests
{
	// The servers are file:// addresses into a temp folder.
	public class ServerTests : IDisposable
	{
		readonly string server = Fresh.NewDataFolder();

		public ServerTests() { Settings.Values.Clear(); }

		public void Dispose() { Settings.Values.Clear(); }

		string Url(string file) { return "file://" + Path.Combine(server, file); }

		void Serve(string file, string text) { File.WriteAllText(Path.Combine(server, file), text); }

		void Image(string file, int width, int height, bool noise = false)
		{
			var pixels = new byte[width * height * 3];
			if (noise)
				new System.Random(1).NextBytes(pixels);
			using (FileStream stream = File.Create(Path.Combine(server, file)))
				new ImageWriter().WriteJpg(pixels, width, height, ColorComponents.RedGreenBlue, stream, 100);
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
			Assert.Contains("[log] MoreGame check done!", Run(data).Log);
			Assert.Equal("[1]", File.ReadAllText(cached));
			Serve("moregame.json", "[2]");
			Assert.Contains("[log] allreay the latest! No need to update!", Run(data).Log);
			Assert.Equal("[1]", File.ReadAllText(cached));
			Serve("moregame.md5", "2");
			Run(data);
			Assert.Equal("[2]", File.ReadAllText(cached));
			File.Delete(Path.Combine(server, "moregame.md5"));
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
			foreach (string name in new[] { "wsha_ab12c.jpg", "wsha_ab12d.jpg", "wsha_zz99a.jpg" })
				GlobalInit.ToAdCache(new WWW(Url(name)));
			Assert.Equal(new[] { "ab12d.jpg" }, Array.ConvertAll(Directory.GetFiles(Application.persistentDataPath, "*.jpg"), Path.GetFileName));
			Assert.Equal(2, GlobalInit.FromAdCache("wsha_ab12c.jpg").width);
			Assert.Equal(300, GlobalInit.FromAdCache("wsha_ab12d.jpg").width);
		}
	}
}
