using UnityEngine;

/// <summary>
/// A goal in three levels: its counter must reach the level's goal, then completing it pays the
/// level's bonus and moves to the next level. Level 3 is finished.
/// </summary>
public class Achievement
{
    public const int MAX_LEVEL = 3;

    public string name;
    public string description;
    public AchievementKind kind;
    /// <summary>
    /// The creature or item counted; -1 counts any.
    /// </summary>
    public int targetID;
    public int[] goals;
    public AchievementBonusType bonusType;
    public int[] bonusAmounts;
    public int count;

    public int Level { get; set; }

    public string GetDescription()
    {
        return string.Format(description, goals[Mathf.Min(Level, MAX_LEVEL - 1)]);
    }

    public bool CheckComplete()
    {
        return Level < MAX_LEVEL && count >= goals[Level];
    }

    public float GetProgress()
    {
        return Mathf.Min(1f, (float)count / goals[Level]);
    }

    public string GetProgressStr()
    {
        return Mathf.Min(count, goals[Level]) + "/" + goals[Level];
    }

    public AchievementBonusType GetBonusType()
    {
        return bonusType;
    }

    public int GetBonusAmount()
    {
        return bonusAmounts[Level];
    }

    /// <summary>
    /// Pays the bonus of the level just reached and saves it.
    /// </summary>
    public void OnComplete()
    {
        if (bonusType == AchievementBonusType.Coin)
        {
            GlobalData.coins += bonusAmounts[Level];
        }
        else
        {
            GlobalData.gems += bonusAmounts[Level];
        }
        Level++;
        GlobalDataFile.SaveData();
    }
}
