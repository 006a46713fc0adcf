/// <summary>
/// Tutorial step: close the oven window.
/// </summary>
public class TutorialCloseOven : Tutorial
{
    public TutorialCloseOven(string description)
    {
        this.description = description;
    }

    /// <summary>
    /// Kept from Enter so OnComplete can end the same message; Enter must run first.
    /// </summary>
    private UIMessage.MessageEntry messageEntry;

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
    }

    public override bool CheckComplete()
    {
        // Done as soon as the oven window's GameObject is no longer active.
        return !MonoInstance<GameSceneController>.instance.uiConverter.gameObject.active;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
