// Scenes that are still to be built.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Consent() { }
		static void Banner() { }
		static void Interstitial() { }
	}
}
