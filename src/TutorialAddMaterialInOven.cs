/// <summary>
/// Tutorial step: put the material of the chosen product into the oven.
/// </summary>
public class TutorialAddMaterialInOven : Tutorial
{
    private int itemID;

    public TutorialAddMaterialInOven(string description, int itemID)
    {
        this.description = description;
        this.itemID = itemID;
    }

    private UIMessage.MessageEntry messageEntry;

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
    }

    /// <summary>
    /// Done once the oven has queued the recipe of the item, which takes its materials.
    /// </summary>
    public override bool CheckComplete()
    {
        return MonoInstance<TutorialManager>.instance.CheckConverterCompound(itemID);
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
