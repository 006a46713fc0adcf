using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pause window with the missions: the game is paused while it is open, and a row a mission
/// shows its progress and claims its reward once done.
/// </summary>
public class UIPause : NewUIBase
{
    public GameObject ojMissionList;

    public GameObject prefabMissionEntry;

    public Transform firstItemPos;

    public Vector2 itemPosOffset;

    private List<UIQuestEntry> missionEntrys = new List<UIQuestEntry>();

    public override void Show()
    {
        MonoInstance<TimeManager>.instance.Stop();
        Time.timeScale = 0f;
        MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
        base.Show();
        RefreshMissions();
    }

    /// <summary>
    /// The close button: the game goes on.
    /// </summary>
    public override void Hide()
    {
        base.Hide();
        MonoInstance<TimeManager>.instance.Resume();
        Time.timeScale = 1f;
        MonoInstance<GameSceneController>.instance.uiPlaying.Show();
    }

    public void FinishMission(UIQuestEntry entry)
    {
        if (MonoInstance<MissionController>.instance.Claim(missionEntrys.IndexOf(entry)))
        {
            MonoInstance<AudioManager>.instance.PlayButtonSound();
            RefreshMissions();
        }
    }

    /// <summary>
    /// A row a mission of the table; a claimed one shows so, with its claim button off.
    /// </summary>
    private void RefreshMissions()
    {
        MissionController missionController = MonoInstance<MissionController>.instance;
        for (int i = 0; i < missionController.missions.Length; i++)
        {
            if (i >= missionEntrys.Count)
            {
                GameObject gameObject = NGUITools.AddChild(ojMissionList, prefabMissionEntry);
                gameObject.name = "Mission" + i;
                gameObject.transform.localPosition = firstItemPos.localPosition + new Vector3(0f, i * itemPosOffset.y, 0f);
                UIQuestEntry entry = gameObject.GetComponent<UIQuestEntry>();
                entry.uiPause = this;
                missionEntrys.Add(entry);
            }
            Mission mission = missionController.missions[i];
            bool isClaimed = missionController.IsClaimed(i);
            missionEntrys[i].Show(string.Format(GlobalStringManager.dict[mission.description], mission.kills), mission.experience.ToString(), mission.bonusType, mission.coins.ToString(), missionController.GetProgress(i) + "/" + mission.kills, missionController.IsCompleted(i) && !isClaimed);
            missionEntrys[i].txtCompleted.text = isClaimed ? GlobalStringManager.dict["mission_claimed"] : string.Empty;
            missionEntrys[i].txtCompleted.enabled = isClaimed;
        }
    }
}
