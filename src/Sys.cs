/*
 * Static helpers for angle snapping, score digit grouping, and opening the more-games and rating
 * pages after setting their icon flags.
 */
using UnityEngine;

public static class Sys
{
	/// <summary>
	/// Snaps down to a multiple of step. 95 with step 30 gives 90, and -10 gives -30.
	/// </summary>
	public static float StepAngle (float angle, float step)
	{
		return Mathf.Floor(angle / step) * step;
	}

	// Groups thousands with a space: "1234567" gives "1 234 567".
	public static string NormalizeTextScore (string score)
	{
		for (int i = score.Length - 3; i > 0; i -= 3)
			score = score.Insert(i, " ");
		return score;
	}

	public static void MoreGame ()
	{
		PlayerPrefs.SetInt("more_game_icon", 1);
		MoreGameIcon.shouldUpdate = true;
		OpenPage(BrGlobals.MORE_GAME_PAGE_URL);
	}

	public static void RateGame ()
	{
		PlayerPrefs.SetInt("rate_game_icon", 1);
		RateGameIcon.shouldUpdate = true;
		OpenPage(BrGlobals.RATE_GAME_URL);
	}

	/// <summary>
	/// An empty or null address opens nothing.
	/// </summary>
	static void OpenPage (string url)
	{
		if (!string.IsNullOrEmpty(url))
			Application.OpenURL(url);
	}
}
