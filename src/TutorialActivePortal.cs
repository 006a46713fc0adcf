/// <summary>
/// Tutorial step: activate the portal just built.
/// </summary>
public class TutorialActivePortal : Tutorial
{
    public TutorialActivePortal(string description)
    {
        this.description = description;
    }

    private UIMessage.MessageEntry messageEntry;

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
    }

    /// <summary>
    /// Done once the portal shown in the window is active (its state button builds it).
    /// </summary>
    public override bool CheckComplete()
    {
        return MonoInstance<GameSceneController>.instance.uiPortal.IsActived();
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
    }
}
