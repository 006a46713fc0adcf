/// <summary>
/// The seeded number generator of the world generation: a linear congruential generator.
/// </summary>
public class LCG
{
    private static long state;

    public static void SetSeed(int seed)
    {
        state = seed & 0xFFFFFFFFL;
    }
}
