/// <summary>
/// Kinds of information panel shown for a selection, simple first.
/// </summary>
public enum ESelectionInfoType
{
	simple,
	recipe,
	shortrecipe,
	pets,
	onlyname,
	item
}
