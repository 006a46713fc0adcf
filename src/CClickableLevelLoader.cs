/*
 * On MouseClick, opens the leave-map UI and locks mouse raycasts when no quest is required or any
 * listed quest is active. Otherwise the player speaks a localized refusal line looked up by key.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CClickableLevelLoader : MonoBehaviour {
public int[] questActiveNeeded;
public string levelToLoad; 

	void MouseClick()
	{
		if(CheckIfQuestActive() || questActiveNeeded.Length == 0)
		{
			CGameManager.manager.uiLeaveMap.SetActive(true);
			CGameManager.manager.playerInteraction.LockMouseRaycast(true);
		}
		else
		{
			CGameManager.manager.speechPlayer.ShowText(LocalizationText.GetLocalizeTextByKey("МНЕ НЕКУДА ПЛЫТЬ"),false);
		}
	}

	bool CheckIfQuestActive()
	{
		for(int i=0;i<questActiveNeeded.Length;i++)
		{
			if(CGameManager.manager.questDataBase.IsQuestActive(questActiveNeeded[i]))
			{
				return true;
			}
		}
		return false;
	}
}
