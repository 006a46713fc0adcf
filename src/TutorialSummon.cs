/*
 * Tutorial step that asks the player to summon a mount. Enter shows the mount button, turns on the
 * button mask and lifts the summon, dismount and mount-button sprites 21 depth steps. OnComplete
 * lowers them by the same amount and turns interaction off. The step ends when
 * TutorialManager.IsSummoned becomes true.
 */
using UnityEngine;

public class TutorialSummon : Tutorial
{
    UISprite imgBtMount;

    Unnamed messageEntry;

    public TutorialSummon(string description)
    {
        base.description = description;
    }

    public override bool CheckComplete()
    {
        // The finger is shown again, over the mount button, on any check where it is hidden.
        // imgBtMount is only set in Enter, so Enter must come first.
        if (!TutorialManager.instance.imgFinger.gameObject.active) TutorialManager.instance.ShowPressFinger(
            TutorialManager.instance.trTutorialPanel.InverseTransformPoint(imgBtMount.transform.position));
        return TutorialManager.instance.IsSummoned;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);

        GameSceneController.instance.uiPlaying.ShowMountButton();
        GameSceneController.instance.uiPlaying.buttonMask.active = true;
        imgBtMount = GameSceneController.instance.uiPlaying.objBtMount.GetComponent<UISprite>();
        GameSceneController.instance.uiPlaying.imgSummon.depth += 21;
        GameSceneController.instance.uiPlaying.imgDismount.depth += 21;
        imgBtMount.depth += 21;
        GameSceneController.instance.uiPlaying.RefreshPanel();
        // Cleared here so that a summon made before this step cannot finish it at once.
        TutorialManager.instance.IsSummoned = false;
    }

    public override void OnComplete()
    {
        TutorialManager.instance.inputHandler.isInteractable = false;
        messageEntry.ShowOver();
        TutorialManager.instance.HidePressFinger();
        GameSceneController.instance.uiPlaying.buttonMask.active = false;
        GameSceneController.instance.uiPlaying.imgSummon.depth -= 21;
        GameSceneController.instance.uiPlaying.imgDismount.depth -= 21;
        imgBtMount.depth -= 21;
        GameSceneController.instance.uiPlaying.RefreshPanel();
    }
}
