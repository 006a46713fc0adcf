/*
 * Tutorial step that shows a top message with the dark iron pickaxe icon, passing the icon's
 * sprite name in place of a message size. It completes on a touch or mouse press at least one
 * second after Enter.
 */
using UnityEngine;

public class TutorialShowPickaxe : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;

    float startTime;

    public TutorialShowPickaxe()
    {
        description = GlobalStringManager.dict["tutorial_show_pickaxe"];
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
            description, UIItemIconFactory.instance.spriteNames[Item.darkIronPickaxe.id], UIMessage.MessagePosition.Top);
        startTime = TimeManager.instance.time;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
