/// <summary>
/// Named actions; its one member is SetButtonScale.
/// </summary>
public enum ActionName
{
	SetButtonScale
}
