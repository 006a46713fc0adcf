using UnityEngine;

/// <summary>
/// One dialogue option: its text plus the command and argument it runs.
/// </summary>
public class CQuestDialogueOption {
	//quest dialogue option string
	public string story;

	//command switch
	public EQuestDialogueCommands command;
	public string argument;

}
