/// <summary>
/// Tutorial step: close the chest window.
/// </summary>
public class TutorialCloseChest : Tutorial
{
    public TutorialCloseChest()
    {
    }

    public override void Enter()
    {
        // The chest's buttons are freed, so its close button can be tapped.
        MonoInstance<GameSceneController>.instance.uiChest.buttonMask.active = false;
    }

    public override bool CheckComplete()
    {
        return !MonoInstance<GameSceneController>.instance.uiChest.gameObject.active;
    }

    public override void OnComplete()
    {
    }
}
