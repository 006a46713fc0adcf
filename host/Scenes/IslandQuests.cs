// The island level's quest base: QUEST_BASE with CQuestDataBase, which the player's inventory and controls look up in
// their Awake and tell when the inventory changes. It holds no quests yet.
using UnityEngine;

namespace Host.Scenes
{
    public partial class Island
    {
        static partial void AddQuests(Parts p)
        {
            var questBase = new GameObject("QUEST_BASE");
            p.manager.questDataBase = questBase.AddComponent<CQuestDataBase>();
        }
    }
}
