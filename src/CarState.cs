using UnityEngine;

/// <summary>
/// Car state.
/// </summary>
public class CarState {

	/// <summary>
	/// The car name.
	/// </summary>
	public string Name;

	/// <summary>
	/// Commings the soon.
	/// </summary>
	public bool CommingSoon;

	/// <summary>
	/// The required stars.
	/// </summary>
	public int requiredStars;

	/// <summary>
	/// The mission conditions.
	/// </summary>
	public MissionCondition[] MissionConditions;

	/// <summary>
	/// The mission easy conditions.
	/// </summary>
	public MissionCondition[] MissionEasyConditions;

}
