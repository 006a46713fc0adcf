/*
 * Tutorial step that asks the player to move an item from the chest into the package. Enter takes
 * an empty slot from the chest's player package view and raises its depth, and CheckComplete keeps
 * the finger over that slot. The step ends once the package holds at least the constructor's
 * amount of the item.
 */
using UnityEngine;

public class TutorialSwapItemToPackage : Tutorial
{
    int itemID;
    int itemCount;
    NewUIItemPackageEntry itemEntry;

    Unnamed messageEntry;

    public TutorialSwapItemToPackage(string description, int itemID, int amount)
    {
        this.description = description;
        this.itemID = itemID;
        this.itemCount = amount;
    }

    public override bool CheckComplete()
    {
        if (itemEntry != null && !TutorialManager.instance.imgFinger.gameObject.active) TutorialManager.instance.ShowPressFinger(
            TutorialManager.instance.trTutorialPanel.InverseTransformPoint(itemEntry.transform.position));
        return World.instance.itemPackage.GetItemCount(itemID) >= itemCount;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);

        {// get entry
            itemEntry = GameSceneController.instance.uiChest.uiChestPlayerPackage.GetEmptyEntry();
            // With no empty slot, nothing is raised, no finger is shown and OnComplete skips the
            // reset.
            if (itemEntry != null)
                itemEntry.SetDepthUp();
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();

        if (itemEntry != null)
            itemEntry.ResetDepth();
        TutorialManager.instance.HidePressFinger();
    }
}
