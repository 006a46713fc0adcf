using System;

/// <summary>
/// The pause window with the missions.
/// </summary>
public class UIPause : NewUIBase
{
    public void FinishMission(UIQuestEntry entry) { throw new NotImplementedException(); }
}
