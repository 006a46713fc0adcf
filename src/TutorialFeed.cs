/// <summary>
/// Tutorial step that ends when TutorialManager's IsFeeded becomes true. Enter shows a centred
/// prompt, hides the short item bar, cancels any pending drop, and allows interaction with digging
/// off. OnComplete turns interaction off and closes the message.
/// </summary>
public class TutorialFeed : Tutorial
{

    UIMessage.MessageEntry messageEntry;

    public TutorialFeed(string description)
    {
        this.description = description;
    }

    public override bool CheckComplete()
    {
        return MonoInstance<TutorialManager>.instance.IsFeeded;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
        MonoInstance<World>.instance.handHolder.CancelDropItem();
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        messageEntry.ShowOver();
    }
}
