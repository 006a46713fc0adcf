/// <summary>
/// Quest item operations: complete, or add, using a verbatim identifier.
/// </summary>
public enum ECQuestItemType
{
	complete,
	@add
}
