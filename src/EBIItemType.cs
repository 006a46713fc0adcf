/// <summary>
/// Item categories and filters; Any is zero and ForcedAny comes last.
/// </summary>
public enum EBIItemType
{
	Any,
	Resource,
	Food,
	Weapon,
	Building,
	Recipe,
	AutoRecipe,
	ExceptAutoRecipe,
	Quest,
	ForcedAny
}
