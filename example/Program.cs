// The example: starts the game on the engine stand-in and takes commands, one a line.
using System;
using System.Globalization;
using UnityEngine;

namespace Example
{
	public static class Program
	{
		/// <summary>
		/// The options are --screen WxH (for example "800x600"), --lang with a SystemLanguage name,
		/// and --data with a folder. Any other "--name value" pair goes to Settings, and a bare
		/// word names the start scene, where the last one wins.
		/// </summary>
		public static int Main(string[] args)
		{
			int width = 1280, height = 720;
			SystemLanguage language = SystemLanguage.English;
			string data = null, scene = null;
			for (int i = 0; i < args.Length; i++)
			{
				switch (args[i])
				{
					case "--screen":
						string[] size = args[++i].Split('x');
						width = int.Parse(size[0], CultureInfo.InvariantCulture);
						height = int.Parse(size[1], CultureInfo.InvariantCulture);
						break;
					case "--lang":
						language = (SystemLanguage)Enum.Parse(typeof(SystemLanguage), args[++i], true);
						break;
					case "--data":
						data = args[++i];
						break;
					default:
						if (args[i].StartsWith("--"))
							Settings.Set(args[i].Substring(2), args[++i]);
						else
							scene = args[i];
						break;
				}
			}
			// Each printed line is written to the console as well as kept in the host's Log.
			var host = new Host(width, height, language, data, Console.WriteLine);
			host.Start(scene);
			string line;
			while (!host.Quit && (line = Console.ReadLine()) != null)
			{
				try
				{
					// Argument, format and index errors are printed and the loop carries on. Any
					// other exception ends the program.
					host.Command(line);
				}
				catch (Exception ex) when (ex is ArgumentException || ex is FormatException || ex is IndexOutOfRangeException)
				{
					Console.WriteLine("error: " + ex.Message);
				}
			}
			return 0;
		}
	}
}
