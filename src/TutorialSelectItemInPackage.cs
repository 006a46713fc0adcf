/*
 * A tutorial step that masks the HUD buttons, shows the short package, and lifts slot 6 of
 * newUITabItems.itemEntrys with the finger on it. It finishes as soon as
 * uiPlaying.GetItemEntry(itemID) yields an entry. OnComplete removes the mask, resets the depth
 * and hides the message and the finger.
 */
using UnityEngine;

public class TutorialSelectItemInPackage : Tutorial
{
    private Unnamed messageEntry;
    public int itemID;
    private NewUIItemPackageEntry itemEntry, itemEntry2;

    public TutorialSelectItemInPackage(string description, int itemID)
    {
        this.description = description;
        this.itemID = itemID;
    }

    public override bool CheckComplete()
    {
        if (itemEntry != null && !MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(itemEntry.transform.position));
        }
        // The returned entry is turned into a bool by an implicit conversion. The check passes
        // whenever the lookup returns an entry, whatever the player taps.
        return MonoInstance<GameSceneController>.instance.uiPlaying.GetItemEntry(itemID);
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.ShowShortPackage();
        MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.gameObject.active = false;
        // The highlighted slot is the fixed index 6; it is not looked up by itemID.
        itemEntry = MonoInstance<GameSceneController>.instance.newUITabItems.itemEntrys[6];
        if (itemEntry != null)
        {
            itemEntry.SetDepthUp();
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
        if (itemEntry != null)
        {
            itemEntry.ResetDepth();
        }
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
