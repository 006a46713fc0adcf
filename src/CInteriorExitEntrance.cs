/*
 * On click, an entrance whose checkQuest is -1 or already done moves the player into interior
 * moveToId. Every other case calls PlayerExits, including an entrance whose quest is not done.
 */
using UnityEngine;

public class CInteriorExitEntrance : MonoBehaviour
{
    public int moveToId;

    public bool isEntrance;

    public Transform exitPoint;
    public int checkQuest = -1;

    private void MouseClick()
    {
        if (isEntrance && (checkQuest == -1 || CGameManager.manager.questDataBase.IsQuestDone(checkQuest)))
        {
            CGameManager.manager.interiorsBase.PlayerEnters(moveToId, exitPoint);
        }
        else
        {
            CGameManager.manager.interiorsBase.PlayerExits();
        }
    }
}
