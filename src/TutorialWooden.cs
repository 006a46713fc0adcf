/*
 * Tutorial step that shows a centred message and gives one wood sword, refreshing the panel so it
 * appears. It completes on a touch or mouse press at least one second after Enter.
 */
using UnityEngine;

public class TutorialWooden : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;

    float startTime;

    public TutorialWooden()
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
        World.instance.itemPackage.AddItem(Item.woodSword.id, 1);
        GameSceneController.instance.uiPlaying.RefreshPanel();
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
