using System;

/// <summary>
/// An NPC dialogue as read from its JSON file: its stories; story 1 is the start.
/// </summary>
[Serializable]
public class JSONQuestData
{
    public JSONQuestDataItem[] stories;
}
