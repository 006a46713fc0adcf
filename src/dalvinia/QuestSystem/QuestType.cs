namespace dalvinia.QuestSystem
{
    /// <summary>
    /// Kind of a quest of the quest data base.
    /// </summary>
    public enum QuestType
    {
    }
}
