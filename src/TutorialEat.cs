/// <summary>
/// Tutorial step that shows a prompt, hides the short item bar, cancels any pending item drop,
/// enables interaction and digging, and sets forbidFurnance. It ends when TutorialManager's IsEated
/// becomes true.
/// </summary>
public class TutorialEat : Tutorial
{

    UIMessage.MessageEntry messageEntry;

    public TutorialEat(string description, int foodID)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        return MonoInstance<TutorialManager>.instance.IsEated;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
        MonoInstance<World>.instance.handHolder.CancelDropItem();
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = true;
        // OnComplete turns interaction and digging off again but leaves forbidFurnance set.
        MonoInstance<TutorialManager>.instance.forbidFurnance = true;
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
        messageEntry.ShowOver();
    }
}
