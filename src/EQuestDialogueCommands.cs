/// <summary>
/// Commands a quest dialogue can issue, with none as zero.
/// </summary>
public enum EQuestDialogueCommands
{
	none,
	move,
	addquest,
	exit
}
