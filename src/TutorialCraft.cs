/// <summary>
/// Tutorial step that asks the player to craft an item until the package holds the given amount.
/// While it runs, a finger points at the crafting image, whose depth is raised by 21 on Enter and
/// lowered by 21 on OnComplete.
/// </summary>
public class TutorialCraft : Tutorial
{

    int itemID;
    int itemCount;

    UIMessage.MessageEntry messageEntry;

    public TutorialCraft(string description, int itemID, int amount)
        {
            this.description = description;
            this.itemID = itemID;
            itemCount = amount;
        }

    public override bool CheckComplete()
    {
        // Shows the finger again whenever it is hidden, turning the crafting image's world
        // position into the tutorial panel's local space.
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.imgCrafting.transform.position));
        }

        // Uses >=, so items already held count toward the amount.
        return MonoInstance<World>.instance.itemPackage.GetItemCount(itemID) >= itemCount;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        // This +21 has to be matched by the -21 in OnComplete, or the image stays lifted.
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.imgCrafting.depth += 21;
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.imgCraftingTitle.depth += 21;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.imgCrafting.depth -= 21;
        MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.imgCraftingTitle.depth -= 21;

        MonoInstance<TutorialManager>.instance.HidePressFinger();
    }

}
