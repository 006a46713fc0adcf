/*
 * Forwards UI button actions, an option click by index or a reset to the start, to the dialogue
 * database currently assigned, and does nothing when none is.
 */
using UnityEngine;

public class CUIQuestDialogueControls : MonoBehaviour
{
   public CQuestDialogueDataBase currentQuestDialogueBase;

   public void OptionClick(int opt){
       if(currentQuestDialogueBase != null)
        currentQuestDialogueBase.OptionClick(opt);
   }

   public void DropCurrentDialogueToStart(){
       if(currentQuestDialogueBase != null)
        currentQuestDialogueBase.DropCurrentDialogueToStart();
   }
}
