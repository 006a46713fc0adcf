/// <summary>
/// Buff strengths by buff level.
/// </summary>
public static class BuffAttributes
{
    public static float[] frozenDuration;
    public static float[] frozenSpeedReduce;
    public static float[] burningDamage;
    public static float[] burningDuration;
    public static float[] sleepDuration;
}
