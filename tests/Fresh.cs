// A fresh start of the game for each test: a new data folder, a new host, and the game's static
// caches cleared as a new process would have them.
using System;
using System.IO;
using System.Reflection;
using Example;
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
		}

		// A host on a new data folder, or on the given one for a restart.
		public static Host Start(string scene = null, string data = null, int width = 1280, int height = 720)
		{
			ClearStatics();
			var host = new Host(width, height, UnityEngine.SystemLanguage.English, data ?? NewDataFolder());
			if (scene != null)
				host.Start(scene);
			return host;
		}
	}
}
