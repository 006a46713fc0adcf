/// <summary>
/// Serializable record linking a quest ID and required status to story JSON.
/// </summary>
[System.Serializable]
public struct CQuestStatusDialogue
{
	public int questID;

	public ECQuestStatusDialogueStatus statusNeeded;

	public string storyJSON;
}
