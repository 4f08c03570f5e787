using UnityEngine;

public static class BrGlobals
{
	public static string playerName = string.Empty;
	public static int bestScore;

	// Server and page addresses: settings a run points at this machine; empty means none.
	public static string MORE_GAME_URL = string.Empty;
	public static string MORE_GAME_MD5_URL = string.Empty;
	public static string MORE_GAME_PAGE_URL = string.Empty;
	public static string RATE_GAME_URL = string.Empty;

	public static string GetLocalDataPath ()
	{
		return Application.persistentDataPath;
	}
}
