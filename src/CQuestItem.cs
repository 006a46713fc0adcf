/*
 * Applies a quest change when an item is collected, completing or adding quest questID according
 * to actionType.
 */
using UnityEngine;

public class CQuestItem : MonoBehaviour {

    public int questID;
    public ECQuestItemType actionType;

    CGameManager gameManager;

    void Awake () {
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

    //Подбираем 
    public void ItemCollected () {
        // Any other actionType value does nothing.
        switch (actionType) {
            case ECQuestItemType.complete:

            gameManager.questDataBase.QuestComplete(questID);
            break;

            case ECQuestItemType.add:
            gameManager.questDataBase.AddQuest(questID);
            break;
        }
    }
}
