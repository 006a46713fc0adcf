/*
 * Tutorial step that highlights the summoning favour display in the mount tab of the package UI.
 * Enter shows a centred message, lifts the three favour backgrounds and the favorability widget 21
 * depth steps, and places the right arrow on the middle background. OnComplete removes the
 * message, lowers the same four widgets by 21 and hides the arrow. The step ends on a touch or
 * mouse press at least one second after Enter.
 */
using UnityEngine;

public class TutorialSummoningFavor : Tutorial
{
    const float DURATION_TIME = 1f;

    Unnamed messageEntry;

    float startTime;

    public TutorialSummoningFavor(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        if (TimeManager.instance.time - startTime < DURATION_TIME)
            return false;
        if (!(Input.touchCount > 0 || Input.GetMouseButtonDown(0)))
            return false;
        return true;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        startTime = TimeManager.instance.time;
        GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack0.depth += 21;
        GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack1.depth += 21;
        GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack2.depth += 21;
        GameSceneController.instance.uiPackage.uiTabMount.uiSummoningFavorability.depth += 21;
        TutorialManager.instance.arrowRight.enabled = true;
        // The arrow is placed through localPosition, so the world position is first converted into
        // trTutorialPanel's local space.
        TutorialManager.instance.arrowRight.transform.localPosition = TutorialManager.instance.trTutorialPanel.InverseTransformPoint(
            GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack1.transform.position);
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack0.depth -= 21;
        GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack1.depth -= 21;
        GameSceneController.instance.uiPackage.uiTabMount.imgFavorBack2.depth -= 21;
        GameSceneController.instance.uiPackage.uiTabMount.uiSummoningFavorability.depth -= 21;
        TutorialManager.instance.arrowRight.enabled = false;
    }
}
