/*
 * Tutorial step that shows any given text, at a size and position chosen by the caller or medium
 * at the top by default. It completes on a touch or mouse press at least one second after Enter.
 */
using UnityEngine;

public class TutorialShowMessage : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;
    UIMessage.MessagePosition position;
    UIMessage.MessageSize size;

    float startTime;

    public TutorialShowMessage(string description)
    {
        this.description = description;
        size = UIMessage.MessageSize.Medium;
        position = UIMessage.MessagePosition.Top;
    }

    public TutorialShowMessage(string description, UIMessage.MessageSize size, UIMessage.MessagePosition position)
    {
        this.description = description;
        this.size = size;
        this.position = position;
    }

    public override bool CheckComplete()
    {
        if (TimeManager.instance.time - startTime < DURATION_TIME)
            return false;
        // touchCount stays above zero while a finger is held down, but GetMouseButtonDown is true
        // only on the frame the button goes down.
        if (!(Input.touchCount > 0 || Input.GetMouseButtonDown(0)))
            return false;
        return true;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(description, size, position);
        startTime = TimeManager.instance.time;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
