using System;
using System.Collections.Generic;
using System.Text;
using UnityEngine;

/// <summary>
/// Reads the game scene's data tables: the shop's sales, the experience each level needs, the
/// skill nodes' stats and the dungeons behind the portals.
/// </summary>
public class DataReader
{
    private const string LEVEL_EXPERIENCE_FILE_NAME = "Level_Experience";
    private const string SKILL_COMBAT_FILE_NAME = "Skill_Combat";
    private const string SKILL_PASSIVE_FILE_NAME = "Skill_Passive";
    private const string DUNGEON_FILE_NAME = "Dungeon_Info";

    /// <summary>
    /// False if a table cannot be read.
    /// </summary>
    public static bool ReadInitialData()
    {
        return ShopFileReader.SetShopAttribute() && SetSkillAttribute() && SetDungeonAttribute();
    }

    /// <summary>
    /// Rows of a table after its header, each split at commas.
    /// </summary>
    static List<string[]> ReadRows(string fileName)
    {
        string[] lines = (Resources.Load(fileName) as TextAsset).text.Trim().Split('\n');
        List<string[]> rows = new List<string[]>();
        for (int i = 1; i < lines.Length; i++) {
            rows.Add(lines[i].Trim().Split(','));
        }
        return rows;
    }

    // Per-level values within a column are separated by ';', level 0 first.
    static float[] Floats(string column)
    {
        return Array.ConvertAll(column.Split(';'), float.Parse);
    }

    static int[] Ints(string column)
    {
        return Array.ConvertAll(column.Split(';'), int.Parse);
    }

    /// <summary>
    /// Level_Experience: level, experience to the next level. Skill_Combat: route, column, name,
    /// description, addition, reset money, cool time, magic cost, speed (or duration), player
    /// level per node level. Skill_Passive: index, name, description, addition, reset money,
    /// player level per node level.
    /// </summary>
    static bool SetSkillAttribute()
    {
        try {
            SkillManager skillManager = MonoInstance<World>.instance.cytarenVib_Man.skillMgr_SM;
            List<string[]> rows = ReadRows(LEVEL_EXPERIENCE_FILE_NAME);
            int[] levelUpExperience = new int[rows.Count];
            for (int i = 0; i < rows.Count; i++) {
                levelUpExperience[int.Parse(rows[i][0])] = int.Parse(rows[i][1]);
            }
            skillManager.SetLevelUpExperience(levelUpExperience);

            foreach (string[] row in ReadRows(SKILL_COMBAT_FILE_NAME)) {
                NodeCombat node = skillManager.skillTree.combatSkills.routes[int.Parse(row[0])][int.Parse(row[1])];
                node.SetNode(row[2], row[3], Floats(row[4]), Ints(row[5]), Floats(row[6]), Ints(row[7]), Floats(row[8]), Ints(row[9]));
            }
            foreach (string[] row in ReadRows(SKILL_PASSIVE_FILE_NAME)) {
                skillManager.skillTree.passiveSkills[int.Parse(row[0])].SetNode(row[1], row[2], Floats(row[3]), Ints(row[4]), Ints(row[5]));
            }
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Dungeon_Info: name, level limit, coin rewards, description, consumables (id:count;...),
    /// unique drops (id;...), boss monster id, drops (id:percent;...), health, damage and defense
    /// ratios. Each becomes a dungeon portal of the portal window's dungeon tab.
    /// </summary>
    static bool SetDungeonAttribute()
    {
        try {
            List<PortalInfo> dungeonList = new List<PortalInfo>();
            foreach (string[] row in ReadRows(DUNGEON_FILE_NAME)) {
                DungeonInfo info = new DungeonInfo();
                info.levelLimit = int.Parse(row[1]);
                info.coinRewards = int.Parse(row[2]);
                info.description = row[3];
                info.consumableItems = new List<DungeonInfo.ItemUnion>();
                foreach (string pair in row[4].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                    string[] idCount = pair.Split(':');
                    info.consumableItems.Add(new DungeonInfo.ItemUnion { id = int.Parse(idCount[0]), count = int.Parse(idCount[1]) });
                }
                info.uniqueDropoutItemIDs = new List<int>(Array.ConvertAll(row[5].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries), int.Parse));
                info.monsterID = int.Parse(row[6]);
                info.dropoutItems = new List<DropoutUnion>();
                foreach (string pair in row[7].Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries)) {
                    string[] idPercent = pair.Split(':');
                    info.dropoutItems.Add(new DropoutUnion { id = int.Parse(idPercent[0]), probabilityPercentage = int.Parse(idPercent[1]) });
                }
                info.healthRadio = float.Parse(row[8]);
                info.damageRadio = float.Parse(row[9]);
                info.defenseRadio = float.Parse(row[10]);
                // Dungeons stand nowhere in the world: their key is the origin and they are always
                // open; CheckDungeonPortalState decides whether one can be entered.
                dungeonList.Add(new DungeonPortalInfo(new StringBuilder(row[0]), new Vector3i(0, 0, 0), info) { isActive = true });
            }
            MonoInstance<World>.instance.portalController.SetDungeonList(dungeonList);
        } catch (Exception e) {
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }
}
