using System.Diagnostics;

/// <summary>
/// Times a step of the world generation and logs it.
/// </summary>
public class MyProfiler
{
    private static readonly Stopwatch stopwatch = new Stopwatch();

    public static void Start()
    {
        stopwatch.Restart();
    }

    public static void EndAndLog(string label)
    {
        stopwatch.Stop();
        UnityEngine.Debug.Log(label + " " + stopwatch.ElapsedMilliseconds + " ms");
    }
}
