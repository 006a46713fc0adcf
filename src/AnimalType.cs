/// <summary>
/// Animal kinds numbered from zero, bracketed by NULL_START and NULL_END sentinel values.
/// </summary>
public enum AnimalType
{
	NULL_START = -1,
	alpaca,
	tiger,
	hag,
	mummy,
	duck,
	wolf,
	horse,
	snowman,
	cow,
	pig,
	spider,
	vampire,
	werewolf,
	dragon,
	cock,
	hen,
	skeleton,
	pumpkin,
	unicorn,
	NULL_END
}
