/*
 * Tutorial step that shows a message and ends on a touch or click once the message has been up for
 * at least DURATION_TIME (1) time unit.
 */
using UnityEngine;

public class TutorialFeedWait : Tutorial
{

    const float DURATION_TIME = 1f;

    UIMessage.MessageEntry messageEntry;
    float startTime;

    public TutorialFeedWait(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {

        if (MonoInstance<TimeManager>.instance.time - startTime < DURATION_TIME)
            return false;

        // touchCount includes touches held from earlier, so a finger still down when the second
        // has passed ends the step without a new tap.
        if (Input.touchCount <= 0 && !Input.GetMouseButtonDown(0))
            return false;

        return true;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        startTime = MonoInstance<TimeManager>.instance.time;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }

}
