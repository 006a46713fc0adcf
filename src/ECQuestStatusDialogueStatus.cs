/*
 * Quest status kinds; inProgress and Complete are aliases sharing existing values, also reachable
 * as QuestStatus.
 */
global using QuestStatus = ECQuestStatusDialogueStatus;
public enum ECQuestStatusDialogueStatus
{
	complete,
	inprogress,
	none,
	inProgress = inprogress,
	Complete = complete
}
