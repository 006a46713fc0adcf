/// <summary>
/// Quest goals; get uses a verbatim identifier to form a name.
/// </summary>
public enum EQuestType
{
	kill,
	@get,
	craft,
	place
}
