/*
 * A skill whose level runs from 0 to maxLevel, with per-level values supplied by SetNode. addition
 * and resetMoney are indexed by the current level. levelLimited is indexed by the next level and
 * holds the player level needed to reach it. LevelUp checks the maximum, then that requirement,
 * before raising the level and recording it.
 */
using UnityEngine;

public class SkillNode {
    public const int MAX_LEVEL = 5;
    public string name;
    public string description;
    public int maxLevel = MAX_LEVEL;
    public int level;
    public int[] levelLimited;
    public float[] addition;
    public int[] resetMoney;

    public float GetAddition() {
        // addition needs at least maxLevel + 1 entries, since level can reach maxLevel.
        return addition[level];
    }

    public virtual string GetDescription() {
        return description;
    }

    public int GetLimitedLevel() {
        if (level >= maxLevel) {
            return 0;
        } else {
            // For example, at level 1 the next level needs levelLimited[2]. At maxLevel there is
            // no next level and 0 is returned.
            return levelLimited[level + 1];
        }
    }

    public bool IsLevelLimited() {
        if (level >= maxLevel) {
            return false;
        } else {
            return MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM.Level < levelLimited[level + 1];
        }
    }

    public virtual bool LevelUp() {
        if (level >= maxLevel) {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_max_level"]);
            return false;
        }
        if (IsLevelLimited()) {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
            return false;
        }
        level++;
        FlurryRecord();
        return true;
    }

    protected virtual void FlurryRecord() {
        Platform.FlurryPassiveLevelUp(name, level);
    }

    public void SetNode(string name, string description, float[] addition, int[] resetMoney, int[] levelLimited) {
        this.name = name;
        this.description = description;
        this.addition = addition;
        this.resetMoney = resetMoney;
        this.levelLimited = levelLimited;
    }

    /// <summary>
    /// True once SetNode has supplied a non-null addition array.
    /// </summary>
    public bool Ready() {
        return addition != null;
    }
}
