/// <summary>
/// Level states to log: start, fail, success, three restarts, and cancel.
/// </summary>
public enum LevelLogState
{
	Start,
	Fail,
	Success,
	RestartOnFail,
	RestartOnSuccess,
	Cancel,
	RestartOnPause
}
