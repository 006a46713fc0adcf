using System;

/// <summary>
/// The daily missions and their counters.
/// </summary>
public class MissionController : MonoInstance<MissionController>
{
    public KillCounter killCounter;

    public bool HasNotClaimed() { throw new NotImplementedException(); }
}
