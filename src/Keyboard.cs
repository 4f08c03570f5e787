/// <summary>
/// Holds one shared keyboard string, empty at start.
/// </summary>
public static class Keyboard
{
	public static string keyboardString = string.Empty;
}
