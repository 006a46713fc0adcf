/// <summary>
/// What an achievement counts.
/// </summary>
public enum AchievementKind
{
    Kill,
    Craft,
}
