public static class AppManager
{
	private static bool prepared;

	/// <summary>
	/// Inits the helper plugin. Must be called before using plugin functions (like Immersive Mode)
	/// </summary>
	public static void Prepare()
	{
		prepared = true;
	}

	/// <summary>
	/// ImmersiveMode calls this with true on enable and resume.
	/// </summary>
	public static void SetImmersiveMode( bool state )
	{
		if( prepared )
			AdSdk.AdService.SetImmersiveMode( state );
	}

	/// <summary>
	/// Makes all parts resolvable by GC.
	/// </summary>
	public static void Free()
	{
		prepared = false;
	}
}
