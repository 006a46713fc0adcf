/*
 * A quest list button. SetName shows the localized quest name. ShowInfo, when an info panel is
 * assigned, selects questId in the quest database and shows the localized info text in that panel.
 */
using UnityEngine;
using UnityEngine.UI;

public class CUIQuestButton : MonoBehaviour
{
     public int questId;
     public string infoText;
     public Text nameText;
     public BISimpleSelectionInfo info;
     CGameManager gameManager;

     void Awake()
    {
        // Requires an object named GAMEMANAGER with a CGameManager component in the scene when
        // this button awakes.
        gameManager = GameObject.Find("GAMEMANAGER").GetComponent<CGameManager>();
    }

     public void SetName(string s){
         nameText.text = LocalizationText.GetLocalizeTextByKey(s);
     }

     public void ShowInfo(){
         if(info != null){
             gameManager.questDataBase.SelectQuest(questId);
             info.gameObject.SetActive(true);
             info.ShowText( LocalizationText.GetLocalizeTextByKey(infoText));
         }
     }
}
