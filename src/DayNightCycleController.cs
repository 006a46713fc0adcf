using System;
using UnityEngine;

/// <summary>
/// The world's time of day in ticks: sun, moon and sky light. The first half of a day is day,
/// from sunrise at tick 0 through noon at a quarter to sunset at the half; the second half is
/// night, midnight at three quarters.
/// </summary>
public class DayNightCycleController : MonoInstance<DayNightCycleController>
{
    // Sky light lost at night, and the ticks over which dusk and dawn change it.
    private const int NIGHT_DARKNESS = 11;
    private const int TWILIGHT_TICKS = 60;

    public int totalTicksPerDay = 1200;
    public GameObject sun;
    public GameObject moon;
    // Levels taken off the sky light now: 0 by day, NIGHT_DARKNESS at night.
    public int skyDarkness;
    private int currentTicks;

    public void Initialize(int timeTicks)
    {
        ForceSetTime(timeTicks);
    }

    public bool IsAtNight()
    {
        return GetDayTime() >= totalTicksPerDay / 2;
    }

    /// <summary>
    /// True while the sky is darkened at all: from dusk to dawn.
    /// </summary>
    public bool IsSkyDark()
    {
        return skyDarkness > 0;
    }

    /// <summary>
    /// Moves sun and moon; when the sky darkness changes the chunks are lit and meshed again.
    /// </summary>
    public void SetTime(int timeTicks)
    {
        currentTicks = timeTicks;
        MoveBodies();
        int darkness = GetSkyDarkness();
        if (darkness != skyDarkness) {
            skyDarkness = darkness;
            World.instance.NeedUpdateSkyLight = true;
        }
    }

    /// <summary>
    /// Sets the time with no relighting asked for; the caller asks for it.
    /// </summary>
    public void ForceSetTime(int timeTicks)
    {
        currentTicks = timeTicks;
        MoveBodies();
        skyDarkness = GetSkyDarkness();
    }

    /// <summary>
    /// The next morning after these ticks: the start of the following day.
    /// </summary>
    public int SetToDayTime(int timeTicks)
    {
        return (timeTicks / totalTicksPerDay + 1) * totalTicksPerDay;
    }

    private int GetDayTime()
    {
        return ((currentTicks % totalTicksPerDay) + totalTicksPerDay) % totalTicksPerDay;
    }

    /// <summary>
    /// 0 by day, rising over the dusk before the half of the day and falling over the dawn
    /// before its end.
    /// </summary>
    private int GetSkyDarkness()
    {
        int t = GetDayTime();
        int half = totalTicksPerDay / 2;
        if (t < half - TWILIGHT_TICKS) {
            return 0;
        }
        if (t < half) {
            return NIGHT_DARKNESS * (t - (half - TWILIGHT_TICKS)) / TWILIGHT_TICKS;
        }
        if (t < totalTicksPerDay - TWILIGHT_TICKS) {
            return NIGHT_DARKNESS;
        }
        return NIGHT_DARKNESS * (totalTicksPerDay - t) / TWILIGHT_TICKS;
    }

    /// <summary>
    /// One day is a whole orbit, two units of the bodies' time; the moon stands opposite the sun.
    /// </summary>
    private void MoveBodies()
    {
        float time = 2f * GetDayTime() / totalTicksPerDay;
        sun.GetComponent<cytarenClass_BodyStellar>().SetTime(time);
        moon.GetComponent<cytarenClass_BodyStellar>().SetTime(time);
    }
}
