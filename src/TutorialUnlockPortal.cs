/*
 * Sets the unlockPortal flag, completes on its first check and then unlocks the portal UI.
 */
using UnityEngine;

public class TutorialUnlockPortal : Tutorial
{
    public override bool CheckComplete()
    {
        return true;
    }

    public override void Enter()
    {
        TutorialManager.instance.unlockPortal = true;
    }


    public override void OnComplete()
    {
        GameSceneController.instance.uiPortal.UnlockPortal();
    }
}
