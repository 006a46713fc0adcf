/*
 * A tutorial step inside the chest UI. It masks the chest buttons, raises the chest-package entry
 * for itemID and points at it. It finishes when the chest package's current selection is that very
 * entry. OnComplete undoes the mask and the depth change and hides the message and the finger.
 */
using UnityEngine;

public class TutorialSelectItemInChest : Tutorial
{
    private Unnamed messageEntry;
    public int itemID;
    private NewUIItemPackageEntry itemEntry;

    public TutorialSelectItemInChest(string description, int itemID)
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
        int selectItem = MonoInstance<GameSceneController>.instance.uiChest.uiChestPackage.currentSelect;
        // A negative currentSelect means nothing is selected, and it stops the check before the
        // list is indexed. The match is by entry reference, so another slot holding the same item
        // does not count.
        return selectItem >= 0 && itemEntry == MonoInstance<GameSceneController>.instance.uiChest.uiChestPackage.itemEntrys[selectItem];
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiChest.buttonMask.active = true;

        itemEntry = MonoInstance<GameSceneController>.instance.uiChest.uiChestPackage.GetItemEntry(itemID);
        if (itemEntry != null)
        {
            itemEntry.SetDepthUp();
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<GameSceneController>.instance.uiChest.buttonMask.active = false;
        if (itemEntry != null)
        {
            itemEntry.ResetDepth();
        }
        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }
}
