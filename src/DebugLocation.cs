/// <summary>
/// Simulated consent location: none, consent required, or not required.
/// </summary>
public enum DebugLocation
{
	None,
	SimulateRequiringConsentEeaUser,
	SimulateNotRequiringConsentNonEeaUser,
}
