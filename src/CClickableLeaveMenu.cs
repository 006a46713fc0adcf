/*
 * On MouseClick, opens the leave-map UI and locks the player's mouse raycasts.
 */
using UnityEngine;

public class CClickableLeaveMenu : MonoBehaviour {

	void MouseClick()
	{
		CGameManager.manager.uiLeaveMap.SetActive(true);
        CGameManager.manager.playerInteraction.LockMouseRaycast(true);
	}
}
