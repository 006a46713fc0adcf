/*
 * Tutorial step that shows a centred message and adds eight of item id 4 to the package,
 * refreshing the panel so they appear. It completes on a touch or mouse press at least one second
 * after Enter.
 */
using UnityEngine;

public class TutorialStore : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;

    float startTime;

    public TutorialStore()
    {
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
        World.instance.itemPackage.AddItem(4, 8);
        GameSceneController.instance.uiPlaying.RefreshPanel();
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
