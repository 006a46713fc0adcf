/// <summary>
/// Effect kinds numbered zero to eight; Count equals nine, None is minus one.
/// </summary>
public enum SimpleEffectType
{
	Annoying = 1,
	ArcanaExploration = 5,
	Big_Fire = 8,
	Count = 9,
	Fire = 2,
	FireExploration = 3,
	IceExploration = 4,
	Love = 0,
	Medium_Fire = 7,
	None = -1,
	Smoke = 6
}
