/*
 * Defines the serializable quest data: the full quest with its rewards and completion conditions,
 * a short id-and-status record for player progress, and a ScriptableObject asset holding every
 * quest definition. The CopyFrom methods build new arrays and new item objects, so a copy does not
 * share arrays with its source.
 */
using UnityEngine;
using System;

namespace dalvinia.QuestSystem
{
    [System.Serializable]
    public class Quest
    {
        public int id;
        public QuestStatus status;

        public string name;
        public string description;
        public QuestType type;
        public bool autoComplete;
        
        public QuestReward rewardStart;
        public QuestReward rewardComplete;

        public QuestCondition[] conditions;
        
        /// <summary>
        /// The target's rewardStart and rewardComplete must already exist, since they are filled in
        /// place rather than created.
        /// </summary>
        public void CopyFrom(Quest q)
        {
            id = q.id;
            status = q.status;
            name = q.name;
            description = q.description;
            type = q.type;
            autoComplete = q.autoComplete;
            rewardStart.CopyFrom(q.rewardStart);
            rewardComplete.CopyFrom(q.rewardComplete);

            // Conditions get a new array and new objects each time, replacing whatever the target
            // held before.
            conditions = new QuestCondition[q.conditions.Length];
            for(int i = 0; i < q.conditions.Length; i++)
            {
                conditions[i] = new QuestCondition();
                conditions[i].CopyFrom(q.conditions[i]);
            }
        }

        /// <summary>
        /// Only the status is taken over; the ids are not compared.
        /// </summary>
        public void CopyFrom(QuestShort q)
        {
            status = q.status;
        }
    }

    [System.Serializable]
    public class QuestReward
    {
        public int experience;
        public int karma;
        public int markerToReveal;

        public BIItem[] items;
        
        /// <summary>
        /// Items are copied into newly created BIItem objects, one per source entry.
        /// </summary>
        public void CopyFrom(QuestReward r)
        {
            experience = r.experience;
            karma = r.karma;
            markerToReveal = r.markerToReveal;

            items = new BIItem[r.items.Length];
            for(int i = 0; i < r.items.Length; i++)
            {
                items[i] = new BIItem();
                items[i].CopyValuesFrom(r.items[i]);
            }
        }
    }

    [System.Serializable]
    public class QuestCondition
    {
        public bool isDone = false;
        public int markerToBeRevealed = 0;
        public int karmaNeeded = 0;
        public BIItem[] items;

        public void CopyFrom(QuestCondition c)
        {
            // Only the marker and the items are copied; isDone and karmaNeeded keep the target's
            // own values.
            markerToBeRevealed = c.markerToBeRevealed;

            items = new BIItem[c.items.Length];
            for (int i = 0; i < c.items.Length; i++)
            {
                items[i] = new BIItem();
                items[i].CopyValuesFrom(c.items[i]);
            }
        }
    }

    /// <summary>
    /// Compact progress record kept per player, matched to a Quest by id.
    /// </summary>
    [System.Serializable]
    public class QuestShort
    {
        public int id;
        public QuestStatus status;
    }


    /// <summary>
    /// Created from the editor's asset menu under Quests/DataBase.
    /// </summary>
    [CreateAssetMenu(fileName = "QuestDataBase", menuName = "Quests/DataBase", order = 1)]
    public class QuestDataBase : ScriptableObject
    {
        public Quest[] quests;
    }
}
