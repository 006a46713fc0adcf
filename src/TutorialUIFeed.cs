/*
 * Tutorial step that asks the player to open the feed list in the mount tab. Feeding is allowed
 * only while the step runs, and the finger points at the feed item whenever it is hidden. The step
 * ends once the feed dialog object is active, and OnComplete then adds items to the flower
 * package.
 */
using UnityEngine;

public class TutorialUIFeed : Tutorial
{
    Unnamed messageEntry;

    public TutorialUIFeed(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        if (!TutorialManager.instance.imgFinger.gameObject.active) TutorialManager.instance.ShowPressFinger(
            TutorialManager.instance.trTutorialPanel.InverseTransformPoint(GameSceneController.instance.uiPackage.uiTabMount.imgFeedItem.transform.position));
        return GameSceneController.instance.uiPackage.uiTabMount.ojDialogFeedList.active;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        GameSceneController.instance.uiPackage.uiTabMount.forbidFeed = false;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        GameSceneController.instance.uiPackage.uiTabMount.forbidFeed = true;
        TutorialManager.instance.HidePressFinger();

        World.instance.flowerPackage.AddItem(284, 20); // add 20 petal
    }
}
