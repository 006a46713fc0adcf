/*
 * Tutorial step that shows a medium message at the top and closes it in OnComplete. CheckComplete
 * ignores input during the first second after Enter, then completes on any touch or mouse press.
 */
using UnityEngine;

public class TutorialShowHoles : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;

    float startTime;

    public TutorialShowHoles()
    {
        description = GlobalStringManager.dict["tutorial_show_holes"];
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
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
        startTime = TimeManager.instance.time;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
