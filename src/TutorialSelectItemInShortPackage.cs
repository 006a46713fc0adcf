/*
 * A tutorial step that masks the HUD buttons, shows the short package, and lifts its first slot
 * with the finger on it. It finishes when the first entry of the world item package has the id
 * itemID. OnComplete removes the mask, resets the depth and hides the message and the finger.
 */
using UnityEngine;

public class TutorialSelectItemInShortPackage : Tutorial
{
    private Unnamed messageEntry;
    public int itemID;
    private NewUIItemPackageEntry itemEntry;

    public TutorialSelectItemInShortPackage(string description, int itemID)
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
        // Only slot 0 of the package data is checked. If itemID sits in slot 1, the step stays
        // open until the item is in slot 0.
        return MonoInstance<World>.instance.itemPackage.itemEntrys[0].id == itemID;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);

        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.ShowShortPackage();
        MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.gameObject.active = false;

        // Highlights the first short-package slot, the same index 0 that the completion check
        // reads.
        itemEntry = MonoInstance<GameSceneController>.instance.newUITabItems.shortPackageItems[0];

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
