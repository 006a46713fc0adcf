/*
 * Builds the fixed skill layout: three combat routes, each holding an enchant, a magic and a gain
 * node in that column order, plus six passive nodes. ResetLevel returns every node to level 0 and
 * clears the chosen route. ResetMoney sums each node's reset cost at its current level.
 */
using UnityEngine;
using System.Collections.Generic;

public class SkillTree {
    public SkillRoutes combatSkills = new SkillRoutes();
    public List<SkillNode> passiveSkills = new List<SkillNode>();

    public SkillTree() {
        combatSkills.routes[0].Add(new EnhanceNode());
        combatSkills.routes[0].Add(new MagicNode());
        combatSkills.routes[0].Add(new GainNode());
        combatSkills.routes[1].Add(new EnhanceNode());
        combatSkills.routes[1].Add(new MagicNode());
        combatSkills.routes[1].Add(new GainNode());
        combatSkills.routes[2].Add(new EnhanceNode());
        combatSkills.routes[2].Add(new MagicNode());
        combatSkills.routes[2].Add(new GainNode());
        passiveSkills.Add(new SkillNode());
        passiveSkills.Add(new SkillNode());
        passiveSkills.Add(new SkillNode());
        passiveSkills.Add(new SkillNode());
        passiveSkills.Add(new SkillNode());
        passiveSkills.Add(new SkillNode());
    }

    public void ResetLevel() {
        for (int i = 0; i < combatSkills.routes.Length; i++) {
            for (int j = 0; j < combatSkills.routes[i].Count; j++) {
                // Only combat nodes that had a level get their extra description refreshed.
                if (combatSkills.routes[i][j].level != 0) {
                    combatSkills.routes[i][j].level = 0;
                    combatSkills.routes[i][j].ChangeExtraDescription();
                }
            }
        }
        // Back to no chosen route, so LevelUpSkill again allows only column 0 of any route.
        combatSkills.selected = -1;
        for (int i = 0; i < passiveSkills.Count; i++) {
            passiveSkills[i].level = 0;
        }
    }

    public int ResetMoney {
        get {
            int money = 0;
            for (int i = 0; i < combatSkills.routes.Length; i++) {
                for (int j = 0; j < combatSkills.routes[i].Count; j++) {
                    // The level is clamped to maxLevel, so resetMoney needs maxLevel + 1 entries.
                    // The sum covers all 9 combat and 6 passive nodes, including any at level 0.
                    money += combatSkills.routes[i][j].resetMoney[Mathf.Min(combatSkills.routes[i][j].maxLevel, combatSkills.routes[i][j].level)];
                }
            }
            for (int i = 0; i < passiveSkills.Count; i++) {
                money += passiveSkills[i].resetMoney[Mathf.Min(passiveSkills[i].maxLevel, passiveSkills[i].level)];
            }
            return money;
        }
    }
}
