/// <summary>
/// Reward currency of an achievement; the table stores 0 for coin and 1 for gem.
/// </summary>
public enum AchievementBonusType
{
    Coin,
    Gem,
}
