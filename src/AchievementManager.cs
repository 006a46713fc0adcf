/// <summary>
/// All achievements, in table order, with the counters the game reports to them.
/// </summary>
public class AchievementManager
{
    public Achievement[] achievementArray;

    public AchievementManager(Achievement[] achievementArray)
    {
        this.achievementArray = achievementArray;
    }

    /// <summary>
    /// True when some achievement is complete and its bonus not yet taken.
    /// </summary>
    public bool HasUnchecked()
    {
        for (int i = 0; i < achievementArray.Length; i++)
        {
            if (achievementArray[i].CheckComplete())
            {
                return true;
            }
        }
        return false;
    }

    public void AddKillCount(int livingID, int count)
    {
        AddCount(AchievementKind.Kill, livingID, count);
    }

    public void AddCraftItemCount(int itemID, int count)
    {
        AddCount(AchievementKind.Craft, itemID, count);
    }

    private void AddCount(AchievementKind kind, int id, int count)
    {
        for (int i = 0; i < achievementArray.Length; i++)
        {
            Achievement achievement = achievementArray[i];
            if (achievement.kind == kind && (achievement.targetID < 0 || achievement.targetID == id))
            {
                achievement.count += count;
            }
        }
    }
}
