using System;
using UnityEngine;

/// <summary>
/// The world's time of day in ticks: sun, moon and sky light.
/// </summary>
public class DayNightCycleController : MonoInstance<DayNightCycleController>
{
    public int totalTicksPerDay;
    public GameObject sun;
    public GameObject moon;

    public void Initialize(int timeTicks) { throw new NotImplementedException(); }

    public bool IsAtNight() { throw new NotImplementedException(); }

    public bool IsSkyDark() { throw new NotImplementedException(); }

    public void SetTime(int timeTicks) { throw new NotImplementedException(); }

    public void ForceSetTime(int timeTicks) { throw new NotImplementedException(); }

    public int SetToDayTime(int timeTicks) { throw new NotImplementedException(); }
}
