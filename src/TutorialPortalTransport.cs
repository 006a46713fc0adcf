/*
 * A tutorial step for the portal enter button. Enter shows the message, lifts the button image and
 * its title by 24 depth units, and calls ResetOnPortalState on obleTro_Man. CheckComplete keeps
 * the finger on the button and waits for obleTro_Man to arrive near targetPosition. OnComplete
 * undoes the depth change and hides the message and the finger.
 */
using UnityEngine;
using CacheData;

public class TutorialPortalTransport : Tutorial
{
    private Vector3 targetPosition;
    private Unnamed messageEntry;
    public TutorialPortalTransport(string description,Vector3 position)
    {
        this.targetPosition = position;
        this.description = description;
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnter.transform.position));
        }
        // Compares the squared distance with 5, so the radius is about 2.24 units. At pos (56, 34,
        // 50) against (55, 34, 49) the value is 2 and the step ends. At (57, 34, 50) it is 5,
        // which is not less, so the step goes on.
        return (MonoInstance<World>.instance.obleTro_Man.pos - targetPosition).sqrMagnitude < 5.0f;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
        // The +24 here and the -24 in OnComplete must stay equal, or the two sprites keep a
        // shifted depth.
        MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnter.depth += 24;
        MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnterTitle.depth += 24;
        MonoInstance<World>.instance.obleTro_Man.ResetOnPortalState();

    }
    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnter.depth -= 24;
        MonoInstance<GameSceneController>.instance.uiPortal.imgPortalEnterTitle.depth -= 24;
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
