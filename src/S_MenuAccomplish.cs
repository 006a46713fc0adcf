/*
 * Shows the achievement list. On the first Show that finds a non-null
 * GlobalData.achievementManager, it creates one UIAchievementEntry per achievement. Every Show
 * then fills the entries from the manager, resets scrolling and replays the scale tween. Entries
 * call Achieve with themselves, and an entry's index in uiAchievementEntrys equals its
 * achievement's index in achievementArray. That shared index is how a claim finds its Achievement.
 */
using UnityEngine;

public class S_MenuAccomplish : NewUIBase
{

    [UnityEngine.Serialization.FormerlySerializedAs("scrollView")]
    public UIScrollView menuScrollView;
    [UnityEngine.Serialization.FormerlySerializedAs("listFirstPos")]
    public Transform firstListPostion;
    public Transform listSecondPos;
    [UnityEngine.Serialization.FormerlySerializedAs("listOffset")]
    public float accomplishListOffset;
    [UnityEngine.Serialization.FormerlySerializedAs("achievementEntryPrefab")]
    public GameObject accomplishEnteryPrefab;
    [UnityEngine.Serialization.FormerlySerializedAs("scaleTweener")]
    public TweenScale TweenScale_ts;

    /// <summary>
    /// Parallel to achievementManager.achievementArray. It stays null until InstanceItems runs with
    /// a manager present.
    /// </summary>
    private UIAchievementEntry[] uiAchievementEntrys;
    private bool hasInited;

    /// <summary>
    /// Searches the entries by reference and stops at the first match. The reward, sound, money
    /// refresh and redraw happen only when CheckComplete is true.
    /// </summary>
    public void Achieve(UIAchievementEntry entry)
    {
        if (GlobalData.achievementManager != null)
        {
            for (int i = 0; i < this.uiAchievementEntrys.Length; i++)
            {
                if (this.uiAchievementEntrys[i] == entry)
                {
                    Achievement achievement = GlobalData.achievementManager.achievementArray[i];
                    if (achievement.CheckComplete())
                    {
                        MonoInstance<ButtonSoundController>.instance.Play();
                        achievement.OnComplete();
                        MonoInstance<S_MainMenuController>.instance.RefreshMoney();
                        Platform.FlurryAchievement(i, achievement.Level);
                        this.uiAchievementEntrys[i].SetAchievement(achievement);
                    }
                    break;
                }
            }
        }
    }

    private void InstanceItems()
    {
        if ((!this.hasInited) && (GlobalData.achievementManager != null))
        {
            AchievementManager achievementManager = GlobalData.achievementManager;
            this.uiAchievementEntrys = new UIAchievementEntry[achievementManager.achievementArray.Length];
            for (int i = 0; i < this.uiAchievementEntrys.Length; i++)
            {
                GameObject newSpriteItem = NGUITools.AddChild(this.menuScrollView.gameObject, this.accomplishEnteryPrefab);
                // Entries are stacked from firstListPostion. Example: with accomplishListOffset
                // -100, entry 2 sits at firstListPostion.localPosition + (0, -200, 0).
                newSpriteItem.transform.localPosition = this.firstListPostion.localPosition + new Vector3(0f, this.accomplishListOffset * ((float)i), 0f);
                UIAchievementEntry entry = newSpriteItem.GetComponent<UIAchievementEntry>();
                // Back-reference that lets the entry call Achieve on this menu.
                entry.uiAchievement = this;
                this.uiAchievementEntrys[i] = entry;
            }
            this.hasInited = true;
        }
    }

    /// <summary>
    /// Indexes both arrays with the same i, so it relies on the lengths fixed by InstanceItems.
    /// </summary>
    private void RefreshAchievement()
    {
        if (GlobalData.achievementManager != null)
        {
            for (int i = 0; i < this.uiAchievementEntrys.Length; i++)
            {
                this.uiAchievementEntrys[i].SetAchievement(GlobalData.achievementManager.achievementArray[i]);
            }
        }
    }

    /// <summary>
    /// InstanceItems must run before RefreshAchievement, which indexes uiAchievementEntrys. The
    /// refresh runs on every Show, so claimed rewards and progress are redrawn.
    /// </summary>
    public override void Show()
    {
        this.InstanceItems();
        base.Show();
        this.RefreshAchievement();
        this.menuScrollView.ResetPosition();
        TweenScale_ts.ResetToBeginning();
        TweenScale_ts.PlayForward();
    }
}
