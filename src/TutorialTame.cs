/*
 * Tutorial step that waits until TutorialManager.entityToBeTamed is tamed, so that entity must
 * already be set, for example by TutorialShowMount. Enter shows the message, hides the short
 * package, cancels any item drop and allows interaction. OnComplete disables interaction again.
 */
using UnityEngine;

public class TutorialTame : Tutorial
{
    Unnamed messageEntry;

    public TutorialTame(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        return TutorialManager.instance.entityToBeTamed.isTamed;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        GameSceneController.instance.uiPlaying.HideShortPackage();
        // 激活点选控制
        World.instance.handHolder.CancelDropItem();
        TutorialManager.instance.inputHandler.isInteractable = true;
    }

    public override void OnComplete()
    {
        TutorialManager.instance.inputHandler.isInteractable = false;
        messageEntry.ShowOver();
    }
}
