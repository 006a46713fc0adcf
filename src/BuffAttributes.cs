/// <summary>
/// Buff strengths by buff level (0 to 4): seconds frozen and the part of its speed a frozen
/// creature keeps, burn damage each tick and seconds burning, seconds asleep.
/// </summary>
public static class BuffAttributes
{
    public static float[] frozenDuration = { 3f, 4f, 5f, 6f, 7f };
    public static float[] frozenSpeedReduce = { 0.5f, 0.45f, 0.4f, 0.35f, 0.3f };
    public static float[] burningDamage = { 1f, 1.5f, 2f, 2.5f, 3f };
    public static float[] burningDuration = { 3f, 4f, 5f, 6f, 7f };
    public static float[] sleepDuration = { 5f, 6f, 7f, 8f, 9f };
}
