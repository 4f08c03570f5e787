// The example's settings from its options: the server addresses that a run points at this machine (a
// folder served on 127.0.0.1, or file:// addresses; empty means no server), the player, ad unit ids.
using System.Collections.Generic;

namespace Example
{
	public static class Settings
	{
		public static readonly Dictionary<string, string> Values = new Dictionary<string, string>();

		public static void Set(string name, string value) { Values[name] = value; }

		public static string Get(string name, string fallback = "") { return Values.TryGetValue(name, out string value) ? value : fallback; }
	}
}
