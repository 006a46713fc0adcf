using UnityEngine;

/// <summary>
/// The daily missions and their counters.
/// </summary>
public class MissionController : MonoInstance<MissionController>
{
    private const string MISSION_FILE_NAME = "Mission";

    public KillCounter killCounter;

    /// <summary>
    /// The mission table (columns: creature kind, kills needed, description key, experience, coins,
    /// bonus kind, bonus amount); which are claimed is kept in GlobalData.claimedMissions.
    /// </summary>
    public Mission[] missions;

    new protected void Awake()
    {
        base.Awake();
        string[] lines = (Resources.Load(MISSION_FILE_NAME) as TextAsset).text.Trim().Split('\n');
        missions = new Mission[lines.Length - 1];
        for (int i = 1; i < lines.Length; i++)
        {
            string[] attrList = lines[i].Trim().Split(',');
            Mission mission = new Mission();
            mission.livingID = int.Parse(attrList[0]);
            mission.kills = int.Parse(attrList[1]);
            mission.description = attrList[2];
            mission.experience = int.Parse(attrList[3]);
            mission.coins = int.Parse(attrList[4]);
            mission.bonusType = int.Parse(attrList[5]);
            mission.bonus = int.Parse(attrList[6]);
            missions[i - 1] = mission;
        }
    }

    public int GetProgress(int index)
    {
        return Mathf.Min(killCounter.GetKillCount(missions[index].livingID), missions[index].kills);
    }

    public bool IsCompleted(int index)
    {
        return GetProgress(index) >= missions[index].kills;
    }

    public bool IsClaimed(int index)
    {
        return GlobalData.claimedMissions.Contains(index);
    }

    /// <summary>
    /// True when some mission is done and its reward not yet taken.
    /// </summary>
    public bool HasNotClaimed()
    {
        for (int i = 0; i < missions.Length; i++)
        {
            if (IsCompleted(i) && !IsClaimed(i))
            {
                return true;
            }
        }
        return false;
    }

    /// <summary>
    /// Gives a done mission's experience, coins and bonus once, marks it claimed and saves.
    /// </summary>
    public bool Claim(int index)
    {
        if (!IsCompleted(index) || IsClaimed(index))
        {
            return false;
        }
        Mission mission = missions[index];
        MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.AddExperience(mission.experience);
        GlobalData.coins += mission.coins;
        if (mission.bonusType == 0)
        {
            GlobalData.coins += mission.bonus;
        }
        else if (mission.bonusType == 1)
        {
            GlobalData.gems += mission.bonus;
        }
        else
        {
            MonoInstance<World>.instance.itemPackage.AddItem(mission.bonusType, mission.bonus);
        }
        GlobalData.claimedMissions.Add(index);
        GlobalDataFile.SaveData();
        return true;
    }
}
