public static class AppManager
{
	/// <summary>
	/// Inits the helper plugin. Must be called before using plugin functions (like Immersive Mode)
	/// </summary>
	public static void Prepare()
	{
	}

	/// <summary>
	/// ImmersiveMode calls this with true on enable and resume.
	/// </summary>
	public static void SetImmersiveMode( bool state )
	{
		AdSdk.AdService.SetImmersiveMode( state );
	}

	/// <summary>
	/// Makes all parts resolvable by GC.
	/// </summary>
	public static void Free()
	{
	}
}
