/*
 * Tracks the player's quest progress as a list of id and status records, checked against the quest
 * definitions in the database asset. AddQuest moves quests forward from none to inProgress to
 * Complete and raises matching events; it never moves them back. TryToCompleteQuest checks a
 * quest's conditions through delegates that other components supply, takes the required items and
 * marks the quest complete. A null delegate makes its check count as passed.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityStandardAssets.CrossPlatformInput;

namespace dalvinia.QuestSystem
{
    public class Player_Quests : MonoBehaviour
    {
        public QuestDataBase dataBase;
        /// <summary>
        /// Holds at most one entry per id as long as entries are added only through AddQuest.
        /// </summary>
        public List<QuestShort> quests;

        //===Callbacks===//
        [Space(10)]
        [Header("СОБЫТИЯ:  ")]
        public MyIntEvent eventQuestDone;
        public MyIntEvent eventQuestInProgress;
        public CheckIfHasItem delegateCheckIfHasItem;
        public CheckIfMapMarkerRevealed delegateCheckIfMarkerRevealed;
        public CheckIfHasKarma delegateCheckIfHasKarma;
        public TakeItem delegateTakeItem;
        
        /// <summary>
        /// Returns true only when the status changed or a new entry was added.
        /// </summary>
        public bool AddQuest(int id, QuestStatus status = QuestStatus.inProgress)
        {
            int iMax = quests.Count;
            for(int i = 0; i < iMax; i++)
            {
                if (quests[i].id == id)
                {
                    // An existing quest can go from none to inProgress.
                    if (quests[i].status == QuestStatus.none && status == QuestStatus.inProgress)
                    {
                        quests[i].status = QuestStatus.inProgress;
                        eventQuestInProgress.Invoke(id);
                        return true;
                    }
                    else if(quests[i].status == QuestStatus.none || quests[i].status == QuestStatus.inProgress)
                    {
                        // A quest that is none or inProgress can be completed directly, with no
                        // condition check.
                        if(status == QuestStatus.Complete)
                        {
                            quests[i].status = QuestStatus.Complete;
                            eventQuestDone.Invoke(id);
                            return true;
                        }
                    }
                    // Asking again for the current status, or for any backward step, changes
                    // nothing and returns false.
                    return false;
                }
            }

            // Reached only when the id is not in the list yet, so it is added as a new entry.
            foreach(Quest q in dataBase.quests)
            {
                if(q.id == id)
                {
                    // New entries are accepted only for ids defined in the database; unknown ids
                    // return false.
                    QuestShort newQuest = new QuestShort();
                    newQuest.id = id;
                    newQuest.status = status;
                    quests.Add(newQuest);
                    // A new entry with status none is stored and returns true but raises no event.
                    if(status == QuestStatus.inProgress)
                    {
                        eventQuestInProgress.Invoke(id);
                    }
                    else if (status == QuestStatus.Complete)
                    {
                        eventQuestDone.Invoke(id);
                    }
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Completes a quest without checking conditions or taking items, unlike
        /// TryToCompleteQuest.
        /// </summary>
        public bool CompleteQuest(int id)
        {
            return AddQuest(id, QuestStatus.Complete);
        }

        public bool IsQuestComplete(int id)
        {
            int iMax = quests.Count;
            for (int i = 0; i < iMax; i++)
            {
                if (quests[i].id == id && quests[i].status == QuestStatus.Complete)
                {
                    return true;
                }
            }
            return false;
        }

        public bool IsQuestInProgress(int id)
        {
            int iMax = quests.Count;
            for (int i = 0; i < iMax; i++)
            {
                if (quests[i].id == id && quests[i].status == QuestStatus.inProgress)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// The quest must already be in the player's list and not complete; its conditions act as
        /// alternatives, so the first one that passes completes the quest.
        /// </summary>
        public bool TryToCompleteQuest(int id)
        {
            int iMax = quests.Count;
            for(int i = 0; i < iMax; i++)
            {
                if (quests[i].id == id && quests[i].status != QuestStatus.Complete)
                {
                    //Suppose to be found.
                    foreach(Quest q in dataBase.quests)
                    {
                        if(q.id == id)
                        {
                            
                            //Check conditions to complete quest
                            foreach(QuestCondition c in q.conditions)
                            {
                                // Each condition starts as passing and can only be turned to
                                // failing by the checks below.
                                bool hasEverything = true;

                                if(delegateCheckIfHasItem != null && c.items.Length > 0)
                                {
                                    foreach (BIItem item in c.items)
                                    {
                                        // After the first missing item, no more item checks are
                                        // made.
                                        if (hasEverything)
                                        {
                                            hasEverything = delegateCheckIfHasItem(item);
                                        }
                                    }
                                }

                                // A marker of 0 or less, or a null delegate, skips this check.
                                if(delegateCheckIfMarkerRevealed != null && c.markerToBeRevealed > 0 && hasEverything)
                                {
                                    hasEverything = delegateCheckIfMarkerRevealed(c.markerToBeRevealed);
                                }

                                // Karma is checked only when a value is set, so a 0 requirement
                                // always passes.
                                if (delegateCheckIfHasKarma != null && c.karmaNeeded != 0 && hasEverything)
                                {
                                    hasEverything = delegateCheckIfHasKarma(c.karmaNeeded);
                                }

                                // Example: if condition A needs an item the player lacks and
                                // condition B needs marker 3, which is revealed, A fails, B
                                // passes, and the quest completes with no items taken, since B
                                // lists none.
                                if (hasEverything)
                                {
                                    //Complete it
                                    if(delegateTakeItem != null && c.items.Length > 0)
                                    {
                                        foreach(BIItem item in c.items)
                                        {
                                            delegateTakeItem(item);
                                        }
                                    }
                                    // Items are removed before the status changes, and only the
                                    // passing condition's items are taken.
                                    quests[i].status = QuestStatus.Complete;
                                    eventQuestDone.Invoke(quests[i].id);
                                    return true;
                                }
                            }
                        }
                    }
                }
            }

            return false;
        }


        //================//
        //===Delegates===//
        //================//
        public delegate bool CheckIfHasItem(BIItem item);
        /// <summary>
        /// Supplied at runtime by whichever component owns the inventory, karma or map data.
        /// </summary>
        public delegate bool CheckIfHasKarma(int karma);
        public delegate bool CheckIfMapMarkerRevealed(int marker);
        public delegate void TakeItem(BIItem item);
    }
}
