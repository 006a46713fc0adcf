/// <summary>
/// Tutorial steps to perform, with none as the zero value.
/// </summary>
public enum ETutorialScriptAction
{
	none,
	movement,
	attack,
	pick
}
