// Scenes that are still to be built.
using UnityEngine;

namespace Example
{
	public static partial class Scenes
	{
		static void Policy() { }
		static void Logo() { }
	}
}
