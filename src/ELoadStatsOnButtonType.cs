/// <summary>
/// Stat a button can load: health, food, water or clock.
/// </summary>
public enum ELoadStatsOnButtonType
{
	health,
	food,
	water,
	clock
}
