/*
 * A tutorial step that raises the draw depth of the first portal entry, points the press finger at
 * it, and finishes when the portal UI reports index 0 as selected. Enter must run before
 * CheckComplete, because Enter stores the entry that the finger is placed on.
 */
using UnityEngine;
using CacheData;

public class TutorialPortalSelect : Tutorial
{
    private Unnamed messageEntry;
    private UIPortalEntry portalEntry;

    public TutorialPortalSelect(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            // The finger is placed again only while it is hidden. The entry's world position is
            // converted into the tutorial panel's local space.
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(portalEntry.transform.position));
        }
        return MonoInstance<GameSceneController>.instance.uiPortal.CurrentSelected() == 0;

    }

    public override void Enter()
    {
        
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
        portalEntry = MonoInstance<GameSceneController>.instance.uiPortal.GetFirstPortalEntry();
        portalEntry.SetDepthUp();
        // The panel's draw calls are rebuilt so the new depth takes effect; OnComplete rebuilds
        // them again after ResetDepth.
        MonoInstance<GameSceneController>.instance.uiPortal.uiPanel.RebuildAllDrawCalls();
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        portalEntry.ResetDepth();
        MonoInstance<GameSceneController>.instance.uiPortal.uiPanel.RebuildAllDrawCalls();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
