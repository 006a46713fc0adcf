/*
 * Keeps the quest lists and drives quest flow: quests are looked up in questsBase by id, moved to
 * questsActive when added and to questsDone when completed. Adding can reveal the quest's map
 * marker, spawn and start its script, and queue the quest for a popup. Popups are shown one at a
 * time through questsToShow, each after a one-second delay. Mouse raycasts stay locked until the
 * queue is empty. Kill, place and item-collection progress is checked against each quest's
 * neededItems, and completions are reported to analytics and played as a sound.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using FMOD.Studio;
using Game.GlobalComponent;

public class CQuestDataBase : MonoBehaviour
{
    public List<CQuest> questsBase;
    public List<CQuest> questsActive;
    public List<CQuest> questsDone;

    public GameObject uiQuestTable;
    public GameObject prefabQuestItemButton;
    public BISimpleSelectionInfo info;
    public GameObject uiNewQuestObject;
    public Text uiTextNewQuestName;
    public Text uiTextNewQuestDescription;

    private GameObject player;
    private CPlayerInventory playerInventory;
    private CPlayerMovement playerMovement;

    private CGameManager gameManager;

    private CQuest selectedQuest;

    private List<CQuest> questsToShow = new List<CQuest>();

    [FMODUnity.EventRef]
    public string FMODEvent_new_quest_sound;
    EventInstance FMODEventInstance_new_quest_sound;

    [FMODUnity.EventRef]
    public string FMODEvent_done_quest_sound;
    EventInstance FMODEventInstance_done_quest_sound;

    private void Awake()
    {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();

        player = GameObject.FindGameObjectWithTag("Player");

        playerInventory = player.GetComponent<CPlayerInventory>();

        playerMovement = player.GetComponent<CPlayerMovement>();

        // Active entries loaded from serialized data only need a matching id. This fills name,
        // items, reward flag, type and description from the base quest with that id. Other fields,
        // such as markerToReveal and questScript, are left as stored.
        foreach (CQuest quest in questsActive)
        {
            foreach (CQuest questBase in questsBase)
            {
                if (quest.id == questBase.id)
                {
                    quest.name = questBase.name;
                    quest.neededItems = questBase.neededItems;
                    quest.rewardOnGo = questBase.rewardOnGo;
                    quest.type = questBase.type;
                    quest.description = questBase.description;
                    break;
                }
            }
        }

        // An empty event path leaves the instance unset; QuestComplete checks isValid before
        // playing.
        if (FMODEvent_new_quest_sound.Length > 0)
        {
            FMODEventInstance_new_quest_sound = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_new_quest_sound);
        }

        if (FMODEvent_done_quest_sound.Length > 0)
        {
            FMODEventInstance_done_quest_sound = FMODUnity.RuntimeManager.CreateInstance(FMODEvent_done_quest_sound);
        }
    }

    public void AddQuest(int id)
    {
        AddQuest(id, true);
    }

    public void AddQuest(int id, bool showFlash)
    {
        // qW stays true only if the id is neither active nor done, so a quest can't be added twice
        // or restarted after completion.
        bool qW = true;

        for (int i = 0; i < questsActive.Count; i++)
        {
            if (questsActive[i].id == id)
            {
                qW = false;
                break;
            }
        }
        for (int i = 0; i < questsDone.Count; i++)
        {
            if (questsDone[i].id == id)
            {
                qW = false;
                break;
            }
        }

        if (qW)
        {
            CQuest currentQuest = null;
            for (int i = 0; i < questsBase.Count; i++)
            {
                if (questsBase[i].id == id)
                {
                    currentQuest = questsBase[i];
                    break;
                }
            }
            if (currentQuest != null)
            {
                // The same CQuest object from questsBase is stored, so later changes to it, such
                // as neededItems counts, show in both lists.
                questsActive.Add(currentQuest);

                if (gameManager.unseenUpdatesQuests)
                {
                    gameManager.unseenUpdatesQuests.UnseenAdded();
                }

                // With showFlash false the quest is added silently, with no marker and no popup.
                // This overload never spawns questScript.
                if (showFlash)
                {
                    gameManager.mapDrawer.RevealMarker(currentQuest.markerToReveal);
                    gameManager.mapDrawer.MoveCustomMarkerObjectToMarker(currentQuest.markerToReveal);

                    questsToShow.Add(currentQuest);

                    ShowQuestDialogueInTurn();
                }

            }
        }
    }

    public void LoadCompletedToTable()
    {
        // Clears the table before filling it. Destroy takes effect at frame end, so old buttons
        // still exist as children during this call.
        foreach (Transform child in uiQuestTable.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (CQuest quest in questsDone)
        {
            GameObject go = Instantiate(prefabQuestItemButton, uiQuestTable.transform);
            CUIQuestButton CUIQuestButtonObject = go.GetComponent<CUIQuestButton>();
            if (CUIQuestButtonObject != null)
            {
                CUIQuestButtonObject.questId = quest.id;
                CUIQuestButtonObject.info = info;
                CUIQuestButtonObject.infoText = quest.description;
                CUIQuestButtonObject.SetName(quest.name);
            }
        }
    }

    public void LoadActiveToTable()
    {
        foreach (Transform child in uiQuestTable.transform)
        {
            Destroy(child.gameObject);
        }

        foreach (CQuest quest in questsActive)
        {
            GameObject go = Instantiate(prefabQuestItemButton, uiQuestTable.transform);
            CUIQuestButton CUIQuestButtonObject = go.GetComponent<CUIQuestButton>();
            if (CUIQuestButtonObject != null)
            {
                CUIQuestButtonObject.questId = quest.id;
                CUIQuestButtonObject.info = info;
                CUIQuestButtonObject.infoText = quest.description;
                CUIQuestButtonObject.SetName(quest.name);
            }
        }
    }

    public void ReloadActiveQuests()
    {
        // Re-applies the effects of each active quest: reveals its marker, starts a fresh script
        // instance and queues a popup. N active quests therefore produce N popups, shown one after
        // another.
        foreach (CQuest quest in questsActive)
        {
            gameManager.mapDrawer.RevealMarker(quest.markerToReveal);
            gameManager.mapDrawer.MoveCustomMarkerObjectToMarker(quest.markerToReveal);

            if (quest.questScript)
            {
                quest.questScriptSpawnedObject = Instantiate(quest.questScript, transform);
                quest.questScriptSpawnedObject.StartScript();
            }

            questsToShow.Add(quest);

            ShowQuestDialogueInTurn();

            if (gameManager.unseenUpdatesQuests)
            {
                gameManager.unseenUpdatesQuests.UnseenAdded();
            }
        }
    }

    /// <summary>
    /// Private string form: only numeric ids are used. Unlike AddQuest(int), it doesn't check
    /// questsDone and always spawns questScript when one is set.
    /// </summary>
    void AddQuest(string questID)
    {
        int qIndex = -1;
        if (int.TryParse(questID, out qIndex))
        {
            foreach (CQuest quest in questsBase)
            {
                if (quest.id == qIndex && !IsQuestActive(qIndex))
                {
                    gameManager.mapDrawer.RevealMarker(quest.markerToReveal);
                    gameManager.mapDrawer.MoveCustomMarkerObjectToMarker(quest.markerToReveal);

                    questsActive.Add(quest);

                    if (quest.questScript)
                    {
                        quest.questScriptSpawnedObject = Instantiate(quest.questScript, transform);
                        quest.questScriptSpawnedObject.StartScript();
                    }

                    questsToShow.Add(quest);

                    ShowQuestDialogueInTurn();

                    if (gameManager.unseenUpdatesQuests)
                    {
                        gameManager.unseenUpdatesQuests.UnseenAdded();
                    }

                    break;
                }
            }

            // The start report runs whenever the id parses, even if no quest was added.
            if (AppMetricaReporter.Instance)
            {
                AppMetricaReporter.Instance.ReportQuestStart(qIndex, false);
            }
        }
    }

    public void SelectQuest(int id)
    {
        // There is no early exit, so with duplicate ids the last match wins. With no match,
        // selectedQuest keeps its previous value.
        foreach (CQuest quest in questsActive)
        {
            if (quest.id == id)
            {
                selectedQuest = quest;
            }
        }
    }

    /// <summary>
    /// Depends on SelectQuest having set selectedQuest beforehand.
    /// </summary>
    public void ShowSelectedQuestOnMap()
    {
        gameManager.playerInventory.OpenMap(true);
        gameManager.mapDrawer.FocusViewOnMarker(selectedQuest.markerToReveal);
    }

    public bool IsQuestActive(int id)
    {
        foreach (CQuest quest in questsActive)
        {
            if (quest.id == id)
            {
                return true;
            }
        }

        return false;
    }

    public bool IsQuestActiveOrComplete(int id)
    {
        // -1 means no quest here and is never treated as active or done.
        if (id == -1)
        {
            return false;
        }
        foreach (CQuest quest in questsActive)
        {
            if (quest.id == id)
            {
                return true;
            }
        }

        foreach (CQuest quest in questsDone)
        {
            if (quest.id == id)
            {
                return true;
            }
        }

        return false;
    }

    public void PlayerInventoryUpdated()
    {

    }

    public void QuestComplete(int id)
    {
        if (id == -1)
        {
            return;
        }
        // end is cached, so the break right after RemoveAt is what keeps the loop from reading
        // past the shortened list.
        for (int i = 0, end = questsActive.Count; i < end; i++)
        {
            if (questsActive[i].id == id)
            {
                questsDone.Add(questsActive[i]);
                questsActive.RemoveAt(i);
                break;
            }
        }

        // Reporting and the sound run even when the id was not active.
        if (AppMetricaReporter.Instance)
        {
            AppMetricaReporter.Instance.ReportQuestComplete(id, true);
        }

        if (FMODEventInstance_done_quest_sound.isValid())
        {
            FMODEventInstance_done_quest_sound.start();
            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Queset_sound);
        }
    }

    public bool IsQuestDone(int id)
    {
        for (int i = 0, end = questsDone.Count; i < end; i++)
        {
            if (questsDone[i].id == id)
            {
                return true;
            }
        }
        return false;
    }

    public bool IsQuestComplete(int id)
    {
        if (id == -1)
        {
            return false;
        }
        for (int i = 0, end = questsActive.Count; i < end; i++)
        {
            if (questsActive[i].id == id)
            {
                CQuest quest = questsActive[i];
                bool completed = true;
                // Only get-type quests with items are checked; any other active quest counts as
                // complete at once. Items are consumed as a side effect of this query.
                if (quest.type == EQuestType.get && quest.neededItems != null && quest.neededItems.Length > 0)
                {
                    // First pass: every item must be in at least one of the backpack, quickbar or
                    // quest inventory. Nothing is taken unless all are found.
                    for (int iitem = 0; iitem < quest.neededItems.Length; iitem++)
                    {
                        if (!playerInventory.inventoryBackpack.CheckIfHasItem(quest.neededItems[iitem]) &&
                            !playerInventory.inventoryQuickbar.CheckIfHasItem(quest.neededItems[iitem]) &&
                            !playerInventory.inventoryQuest.CheckIfHasItem(quest.neededItems[iitem]))
                        {
                            completed = false;
                        }
                    }
                    if (completed)
                    {
                        // Second pass takes each item from the first inventory holding it, in the
                        // order backpack, quickbar, quest. An item in both the quickbar and the
                        // quest inventory is taken from the quickbar.
                        for (int iitem = 0; iitem < quest.neededItems.Length; iitem++)
                        {
                            if (!playerInventory.inventoryBackpack.CheckIfHasItem(quest.neededItems[iitem]))
                            {
                                if (!playerInventory.inventoryQuickbar.CheckIfHasItem(quest.neededItems[iitem]))
                                {
                                    if (playerInventory.inventoryQuest.CheckIfHasItem(quest.neededItems[iitem]))
                                    {
                                        playerInventory.inventoryQuest.TakeItem(quest.neededItems[iitem], 0);
                                    }
                                }
                                else
                                {
                                    playerInventory.inventoryQuickbar.TakeItem(quest.neededItems[iitem], 0);
                                }
                            }
                            else
                            {
                                playerInventory.inventoryBackpack.TakeItem(quest.neededItems[iitem], 0);
                            }
                        }
                    }
                }

                return completed;
            }
        }
        // Inactive or unknown ids give false.
        return false;
    }

    public void CheckQuestCompletion() //deprecated
    {
    }

    IEnumerator ShowQuestAddedDialogue(float time, string name, string description)
    {
        yield return new WaitForSeconds(time);

        FMODEventInstance_new_quest_sound.start();
        PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Queset_sound);

        uiNewQuestObject.SetActive(true);
        uiTextNewQuestName.text = LocalizationText.GetLocalizeTextByKey(name);
        uiTextNewQuestDescription.text = LocalizationText.GetLocalizeTextByKey(description);
    }

    /// <summary>
    /// After a quest is queued: starts showing the queue unless a popup is already open or
    /// waiting; CloseQuestDialogue shows the next one in turn.
    /// </summary>
    void ShowQuestDialogueInTurn()
    {
        // A count of 1 means this quest went into an empty queue, so no coroutine is pending. A
        // quest queued while the popup is open waits for CloseQuestDialogue. Two quests added in
        // one frame give counts 1 and 2, so only the first call starts the coroutine.
        if (questsToShow.Count == 1 && !uiNewQuestObject.activeSelf)
        {
            StartCoroutine(ShowQuestDialogue(1));
        }
    }

    IEnumerator ShowQuestDialogue(float time)
    {
        // Rechecks the queue after the delay, then shows and removes the head, locking mouse
        // raycasts while the popup is up.
        yield return new WaitForSeconds(time);

        if (questsToShow.Count > 0)
        {
            CGameManager.manager.playerInteraction.LockMouseRaycast(true);
            FMODEventInstance_new_quest_sound.start();
            PointSoundManager.Instance.PlaySoundAtPoint(transform.position, TypeOfSound.Queset_sound);
            uiNewQuestObject.SetActive(true);
            uiTextNewQuestName.text = LocalizationText.GetLocalizeTextByKey(questsToShow[0].name);
            uiTextNewQuestDescription.text = LocalizationText.GetLocalizeTextByKey(questsToShow[0].description);
            questsToShow.RemoveAt(0);
        }
    }

    /// <summary>
    /// Each close shows the next queued quest after one second; raycasts are unlocked only once the
    /// queue is empty. With two queued, the first close schedules the second, and the second close
    /// unlocks.
    /// </summary>
    public void CloseQuestDialogue()
    {
        uiNewQuestObject.SetActive(false);

        if (questsToShow.Count > 0)
        {
            StartCoroutine(ShowQuestDialogue(1));
        }
        else
        {
            gameManager.playerInteraction.LockMouseRaycast(false);
        }
    }

    public void InformItemPlaced(int itemID)
    {
        // Only the first needed item of each place quest is tracked, and its count is the number
        // of placements still needed. A count of 3 goes from 3 to 2 to 1, and the third matching
        // placement completes the quest.
        for (int i = 0; i < questsActive.Count; i++)
        {
            if (questsActive[i].type == EQuestType.place && questsActive[i].neededItems.Length > 0)
            {
                if (questsActive[i].neededItems[0].id == itemID && questsActive[i].neededItems[0].count == 1)
                {
                    QuestComplete(questsActive[i].id);
                    // The break is needed because QuestComplete removes this quest from
                    // questsActive, shifting the indices being iterated.
                    break;
                }
                else if(questsActive[i].neededItems[0].id == itemID)
                {
                    questsActive[i].neededItems[0].count--;
                }
            }
        }
    }

    /// <summary>
    /// Same countdown as InformItemPlaced, for kill quests matched on the first needed entry's id.
    /// </summary>
    public void InformKill(int id)
    {
        for (int i = 0; i < questsActive.Count; i++)
        {
            if (questsActive[i].type == EQuestType.kill && questsActive[i].neededItems.Length > 0)
            {
                if (questsActive[i].neededItems[0].id == id && questsActive[i].neededItems[0].count == 1)
                {
                    QuestComplete(questsActive[i].id);
                    break;
                }
                else if (questsActive[i].neededItems[0].id == id)
                {
                    // The count is decremented on the quest's own array, which Awake may share
                    // with the base quest of the same id.
                    questsActive[i].neededItems[0].count--;
                }
            }
        }
    }
}
