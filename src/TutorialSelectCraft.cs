/*
 * A tutorial step that looks up the crafting-tab entry for craftID, raises its depth and points
 * the finger at it. It finishes when TutorialManager.CheckCompound(craftID) returns true.
 * OnComplete resets the depth and hides the message and the finger.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectCraft : Tutorial
{
    private Unnamed messageEntry;
    public int craftID;
    private NewUIItemCraftEntry craftEntry;

    public TutorialSelectCraft(string description, int craftID)
    {
        this.description = description;
        this.craftID = craftID;
    }

    public override bool CheckComplete()
    {
        // If no entry was found, the finger is never shown. Completion still depends only on
        // CheckCompound, so the step can finish without any highlight.
        if (craftEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(craftEntry.transform.position));
        }
        return MonoInstance<TutorialManager>.instance.CheckCompound(craftID);
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        
        craftEntry = MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.GetCraftEntry(craftID);
        if (craftEntry != null)
        {
            craftEntry.SetDepthUp();
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        if (craftEntry != null)
        {
            craftEntry.ResetDepth();
        }
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
