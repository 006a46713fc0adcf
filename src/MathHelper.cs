using UnityEngine;

public static class MathHelper
{
    /// <summary>
    /// Floor of a float as an int, also for negative values: -0.5 gives -1.
    /// </summary>
    public static int FastFloor(float value)
    {
        int i = (int)value;
        return value < i ? i - 1 : i;
    }

    /// <summary>
    /// True with the given probability, 0 to 1.
    /// </summary>
    public static bool IsProbabilityTrue(float probability)
    {
        return UnityEngine.Random.value < probability;
    }

    /// <summary>
    /// A rect given in parts of the screen (0 to 1) as a rect in pixels.
    /// </summary>
    public static Rect RectRelative2Real(Rect rect)
    {
        return new Rect(rect.x * Screen.width, rect.y * Screen.height, rect.width * Screen.width, rect.height * Screen.height);
    }
}
