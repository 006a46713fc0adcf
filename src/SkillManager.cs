/*
 * Holds the player's level, experience, skill points and magic, and answers skill questions from a
 * SkillTree. Init must run before any skill property is read, since it creates the tree and sets
 * magic to maxMagic. SetLevelUpExperience must supply the per-level thresholds before experience
 * is added or shown. Combat routes are read by column: 0 is the enchant node, 1 the projectile
 * magic node and 2 the gain node. Magic regenerates through UpdateTimer and is spent through
 * UseMagic, and both push the value to the status UI.
 */
using UnityEngine;

public class SkillManager {
    public const int MAX_LEVEL = 60;
    const int INITIAL_SKILL_POINTS = 0;
    public const int MOUNT_LEVEL_LIMIT = 0;
    public const int SKILL_LEVEL_LIMIT = 0;
    NewUIPlayerStatus uiPlayerStatus;
    int experience;
    /// <summary>
    /// Indexed by the current level, including MAX_LEVEL when experience is shown, so it needs at
    /// least MAX_LEVEL + 1 entries.
    /// </summary>
    int[] levelUpExperience;
    int level, skillPoints;
    int magic;
    public int maxMagic = 20;
    public EnchantType enchantType;
    public ProjectileType magicType;
    public GainType gainType;

    public SkillTree skillTree;
    Regulator magicRecoveryTimer;

    public int ExpValue {
        get {
            return experience;
        }
        set {
            experience = value;
        }
    }

    public int MagicValue {
        get {
            return magic;
        }
        set {
            magic = value;
        }
    }

    public int Level {
        get {
            return level;
        }
        set {
            // Values above 60 are clamped to MAX_LEVEL; negative values pass unchanged.
            level = Mathf.Min(MAX_LEVEL, value);
        }
    }

    public int SkillPoints {
        get {
            return skillPoints;
        }
        set {
            skillPoints = value;
        }
    }

    public int LearnedPassiveSkillCount {
        get {
            int learnedCount = 0;
            for (int i = 0; i < skillTree.passiveSkills.Count; i++) {
                if (skillTree.passiveSkills[i].level > 0) {
                    learnedCount++;
                }
            }
            return learnedCount;
        }
    }

    public int LearnedCombatSkillCount {
        get {
            // Only the selected route is counted, so with no route selected the count is 0.
            if (skillTree.combatSkills.selected < 0) {
                return 0;
            }
            int learnedCount = 0;
            for (int i = 0; i < skillTree.combatSkills.routes[skillTree.combatSkills.selected].Count; i++) {
                if (skillTree.combatSkills.routes[skillTree.combatSkills.selected][i].level > 0) {
                    learnedCount++;
                }
            }
            return learnedCount;
        }
    }

    public float SawSpeedUp {
        get {
            return skillTree.passiveSkills[0].GetAddition();
        }
    }

    public float PickaxeSpeedUp {
        get {
            return skillTree.passiveSkills[1].GetAddition();
        }
    }

    public float MagicDamage {
        get {
            if (magicType == ProjectileType.None) {
                return 0;
            }
            // The type's enum value minus one picks the route, so value 1 maps to route 0. The
            // None case returns before indexing.
            return skillTree.combatSkills.routes[(int)magicType - 1][1].GetDamage();
        }
    }

    public int MagicLevel {
        get {
            if (magicType == ProjectileType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][1].level;
        }
    }

    public float MagicSpeed {
        get {
            if (magicType == ProjectileType.None) {
                // With no projectile magic the speed defaults to 2.
                return 2f;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][1].GetSpeed();
        }
    }

    public int MagicCost {
        get {
            if (magicType == ProjectileType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][1].GetMagicCost();
        }
    }

    public float MagicCoolTime {
        get {
            if (magicType == ProjectileType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][1].GetCoolTime();
        }
    }

    public int GainCost {
        get {
            if (gainType == GainType.None) {
                return 0;
            }
            // Gain cost and cool time come from column 2 of the route picked by gainType.
            return skillTree.combatSkills.routes[(int)gainType - 1][2].GetMagicCost();
        }
    }

    public float GainCoolTime {
        get {
            if (gainType == GainType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)gainType - 1][2].GetCoolTime();
        }
    }

    public int GainLevel {
        get {
            if (gainType == GainType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][2].level;
        }
    }

    public float GainDuration {
        get {
            if (magicType == ProjectileType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][2].GetDuration();
        }
    }

    public float GainAddition {
        get {
            if (magicType == ProjectileType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)magicType - 1][2].GetGainAddition();
        }
    }

    public int EnchantLevel {
        get {
            if (enchantType == EnchantType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)enchantType - 1][0].level;
        }
    }

    public float EnchantDamage {
        get {
            if (enchantType == EnchantType.None) {
                return 0;
            }
            return skillTree.combatSkills.routes[(int)enchantType - 1][0].GetDamage();
        }
    }

    public bool EnableDoubleJump {
        get {
            // Double jump unlocks only when passive node 3 reaches level 5, the SkillNode maximum.
            return skillTree.passiveSkills[3].level == 5;
        }
    }

    public float JumpSpeedUp {
        get {
            return skillTree.passiveSkills[3].GetAddition();
        }
    }

    public float FallDamageReduce {
        get {
            return skillTree.passiveSkills[4].GetAddition();
        }
    }

    public float HungerExhuastionReduce {
        get {
            return skillTree.passiveSkills[5].GetAddition();
        }
    }
    
    public float SwimSpeedUp {
        get {
            return 1f;
        }
    }

    public int MaxOxygenLevel {
        get {
            return 10;
        }
    }

    public SkillManager(NewUIPlayerStatus uiPlayerStatus) {
        this.uiPlayerStatus = uiPlayerStatus;
        // UpdateTimer restores one magic each time this regulator reports ready.
        this.magicRecoveryTimer = new Regulator(2f);
    }

    public void Init() {
        experience = 0;
        level = 0;
        skillPoints = INITIAL_SKILL_POINTS;
        magic = maxMagic;
        enchantType = EnchantType.None;
        magicType = ProjectileType.None;
        gainType = GainType.None;
        skillTree = new SkillTree();
        uiPlayerStatus.SetMagic(magic);
    }

    public void SetLevelUpExperience(int[] levelUpExperience) {
        this.levelUpExperience = levelUpExperience;
    }

    public bool CanUseShootMagic() {
        if (magicType != ProjectileType.Fireball &&
            magicType != ProjectileType.IceLance &&
            magicType != ProjectileType.Arcana) {
            return false;
        }
        return true;
    }

    public bool CanUseGainMagic() {
        if (gainType == GainType.None) {
            return false;
        }
        return true;
    }

    public void AddExperience(int amount) {
        if (amount > 0) {
            experience += amount;
            if (level >= MAX_LEVEL) {
                experience = 0;
                return;
            }
            // Carries leftover experience across several level-ups in one call. For example, at
            // level 0 with 30 experience and thresholds 100 and 150, adding 250 gives 280, then
            // 180 at level 1, then 30 at level 2.
            while (experience >= levelUpExperience[level]) {
                experience -= levelUpExperience[level];
                level++;
                Platform.FlurryLevelUp(level);
                // With INITIAL_SKILL_POINTS at 0 this holds for any non-negative level, so each
                // level gained adds one skill point.
                if (level >= INITIAL_SKILL_POINTS) {
                    skillPoints++;
                }
                // At the cap the leftover is dropped, so no further threshold is compared.
                if (level >= MAX_LEVEL) {
                    experience = 0;
                    break;
                }
            }
            // The UI gets the level and the fraction of the current threshold already filled.
            uiPlayerStatus.SetExp(level, (float)experience / levelUpExperience[level]);
        }
    }

    public void LevelUp() {
        if (level < MAX_LEVEL) {
            level++;
            if (level >= INITIAL_SKILL_POINTS) {
                skillPoints++;
            }
            experience = 0;
            // A direct level-up discards any progress toward the next level.
            uiPlayerStatus.SetExp(level, (float)experience / levelUpExperience[level]);
        }
    }

    public void ResetExperience(int level, int experience) {
        this.level = Mathf.Min(MAX_LEVEL, level);
        if (level == MAX_LEVEL) {
            experience = 0;
        }
        this.experience = experience;
    }

    public void RefreshUI() {
        uiPlayerStatus.SetMagic(magic);
    }

    public void RefreshExperience() {
        uiPlayerStatus.SetExp(level, (float)experience / levelUpExperience[level]);
    }

    public void UpdateTimer(float deltaTime) {
        if (magicRecoveryTimer.IsReady(deltaTime)) {
            RecoveryMagic(1);
        }
    }

    public void RecoveryMagic(int amount) {
        // Nothing happens at full magic. Otherwise the result is clamped to maxMagic; for example,
        // 19 + 5 stops at 20.
        if (magic < maxMagic) {
            magic += amount;
            if (magic > maxMagic) {
                magic = maxMagic;
            }
            uiPlayerStatus.SetMagic(magic);
        }
    }

    public bool UseMagic(int cost) {
        // A cost equal to the current magic is allowed and leaves 0.
        if (cost > magic) {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_mana"]);
            return false;
        }
        magic -= cost;
        uiPlayerStatus.SetMagic(magic);
        return true;
    }

    public void ResetSkillTree() {
        // Points are set to one per level, no matter how many were spent.
        skillPoints = Mathf.Max(0, level);
        skillTree.ResetLevel();
        enchantType = EnchantType.None;
        magicType = ProjectileType.None;
        gainType = GainType.None;
        // The held item's material is refreshed after the enchant type is cleared, as LevelUpSkill
        // also does when an enchant is learned.
        MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItemMaterial();
        GlobalData.resetTimes++;
        // The reset count is stored under the Reset key.
        PlayerPrefs.SetInt("Reset", GlobalData.resetTimes);
        Platform.FlurryResetLevel(level);
        Platform.FlurryResetTimes(GlobalData.resetTimes);
    }

    public bool CanUseMount() {
        return level >= INITIAL_SKILL_POINTS;
    }

    public bool CanUseSkill() {
        return level >= INITIAL_SKILL_POINTS;
    }

    public bool LevelUpSkill(SkillNode skillNode) {
        if (skillPoints <= 0) {
            MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_no_skill_point"]);
            return false;
        }
        NodeCombat combatSkill = skillNode as NodeCombat;
        // Passive nodes need only their own LevelUp checks; combat nodes also follow route rules.
        if (combatSkill == null) {
            if (!skillNode.LevelUp()) {
                return false;
            }
        } else {
            int i = 0;
            int j = 0;
            bool found = false;
            // Finds the node's route i and column j by reference; i and j keep those values after
            // the breaks.
            for (i = 0; i < skillTree.combatSkills.routes.Length; i++) {
                for (j = 0; j < skillTree.combatSkills.routes[i].Count; j++) {
                    if (skillTree.combatSkills.routes[i][j] == combatSkill) {
                        found = true;
                        break;
                    }
                }
                if (found) {
                    break;
                }
            }
            if (!found) {
                return false;
            }
            // Before any route is chosen, only column 0 can be learned. Once one is chosen, only
            // nodes in that route whose previous column already has a level can be learned.
            if (skillTree.combatSkills.selected < 0) {
                if (j != 0) {
                    MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
                    return false;
                }
            } else {
                if (skillTree.combatSkills.selected != i) {
                    MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
                    return false;
                }
                if (j > 0 && skillTree.combatSkills.routes[i][j - 1].level <= 0) {
                    MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_skill_not_available"]);
                    return false;
                }
            }
            if (!skillNode.LevelUp()) {
                return false;
            }
            // Learning a node locks in its route. For example, first learning route 1 column 0
            // sets selected to 1 and enchantType to enum value 2.
            skillTree.combatSkills.selected = i;
            switch (j) {
                case 0:
                    enchantType = (EnchantType)(i + 1);
                    MonoInstance<World>.instance.handHolder.ChangeCurrentHoldItemMaterial();
                    break;
                case 1:
                    magicType = (ProjectileType)(i + 1);
                    break;
                case 2:
                    gainType = (GainType)(i + 1);
                    break;
            }
        }
        // A point is spent only after every check and LevelUp have passed.
        skillPoints--;
        return true;
    }
}
