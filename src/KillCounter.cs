using System.Collections.Generic;

/// <summary>
/// The kills of each creature kind, counted for the missions.
/// </summary>
public class KillCounter
{
    public Dictionary<int, int> killCounts = new Dictionary<int, int>();

    public void AddKillCount(int livingID)
    {
        int count;
        this.killCounts.TryGetValue(livingID, out count);
        this.killCounts[livingID] = count + 1;
    }

    public int GetKillCount(int livingID)
    {
        int count;
        this.killCounts.TryGetValue(livingID, out count);
        return count;
    }
}
