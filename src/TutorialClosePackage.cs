/// <summary>
/// Tutorial step: close the package window.
/// </summary>
public class TutorialClosePackage : Tutorial
{
    /// <summary>
    /// Chosen by the caller, unlike the oven step, which always uses Small.
    /// </summary>
    private UIMessage.MessageSize size;

    public TutorialClosePackage(string description, UIMessage.MessageSize size)
    {
        this.description = description;
        this.size = size;
    }

    /// <summary>
    /// Kept from Enter so OnComplete can end the same message; Enter must run first.
    /// </summary>
    private UIMessage.MessageEntry messageEntry;

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, size, UIMessage.MessagePosition.Top);
    }

    public override bool CheckComplete()
    {
        // Done as soon as the package window's GameObject is no longer active.
        return !MonoInstance<GameSceneController>.instance.uiPackage.gameObject.active;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
