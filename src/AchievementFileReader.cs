/*
 * Parses the Achievement text resource into Achievement objects and installs them as
 * GlobalData.achievementManager. The first line is a header and each further line is one
 * comma-separated record.
 */
using System;
using UnityEngine;

public class AchievementFileReader
{
    private const string ACHIEVEMENT_FILE_NAME = "Achievement";

    /// <summary>
    /// Builds GlobalData.achievementManager from the table (columns: name, description with {0}
    /// for the goal, kind, target id, goal 1-3, bonus type, bonus 1-3); false if it cannot be read.
    /// </summary>
    public static bool SetAchievementAttribute()
    {
        try {
            string[] lines = (Resources.Load(ACHIEVEMENT_FILE_NAME) as TextAsset).text.Trim().Split('\n');
            // The array is one shorter than lines because the header is skipped, and record i
            // lands at i - 1, so a header plus two records gives two achievements.
            Achievement[] achievements = new Achievement[lines.Length - 1];
            for (int i = 1; i < lines.Length; i++) {
                string[] attrList = lines[i].Trim().Split(',');
                Achievement achievement = new Achievement();
                achievement.name = attrList[0];
                achievement.description = attrList[1];
                achievement.kind = (AchievementKind)int.Parse(attrList[2]);
                achievement.targetID = int.Parse(attrList[3]);
                achievement.goals = new int[] { int.Parse(attrList[4]), int.Parse(attrList[5]), int.Parse(attrList[6]) };
                achievement.bonusType = (AchievementBonusType)int.Parse(attrList[7]);
                achievement.bonusAmounts = new int[] { int.Parse(attrList[8]), int.Parse(attrList[9]), int.Parse(attrList[10]) };
                achievements[i - 1] = achievement;
            }
            GlobalData.achievementManager = new AchievementManager(achievements);
        } catch (Exception e) {
            // Any failure, such as a missing resource, a short row or an unparsable number, is
            // logged and turned into false without assigning the manager.
            Debug.LogError(e.Message + "\n" + e.StackTrace);
            return false;
        }
        return true;
    }
}
