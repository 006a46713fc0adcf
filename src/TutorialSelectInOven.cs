/*
 * Works like TutorialSelectCraft but takes the entry for craftID from the converter. It raises
 * that entry's depth, points the finger at it, and ends when
 * TutorialManager.CheckCompound(craftID) is true.
 */
using UnityEngine;
using CacheData;

public class TutorialSelectInOven : Tutorial
{
    private Unnamed messageEntry;
    public int craftID;
    private NewUIItemCraftEntry craftEntry;

    public TutorialSelectInOven(string description, int craftID)
    {
        this.description = description;
        this.craftID = craftID;
    }

    public override bool CheckComplete()
    {
        if (craftEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(craftEntry.transform.position));
        }
        return MonoInstance<TutorialManager>.instance.CheckCompound(craftID);
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        craftEntry = MonoInstance<GameSceneController>.instance.uiConverter.GetCraftEntry(craftID);
        // A null entry is tolerated: the depth is left alone and the finger is not shown, and
        // OnComplete skips ResetDepth under the same check.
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
