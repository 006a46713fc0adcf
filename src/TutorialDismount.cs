/// <summary>
/// Tutorial step that ends once the entity being tamed is no longer ridden. Enter shows the prompt
/// and the mount button, enables the button mask and interaction, and lifts the summon, dismount
/// and mount-button sprites by 21 depth. CheckComplete keeps a press finger on the mount button,
/// and OnComplete reverses each change and refreshes the panel.
/// </summary>
public class TutorialDismount : Tutorial
{

    UIMessage.MessageEntry messageEntry;
    /// <summary>
    /// Fetched in Enter, so CheckComplete and OnComplete depend on Enter having run first.
    /// </summary>
    UISprite imgBtMount;

    public TutorialDismount(string description)
        {
            this.description = description;
        }

    public override bool CheckComplete()
    {
        if (!MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active)
        {
            MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(imgBtMount.transform.position));
        }
        // Reads isRiding on every check, so the step also ends at once if the entity isn't being
        // ridden on entry.
        return !MonoInstance<TutorialManager>.instance.entityToBeTamed.isRiding;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        MonoInstance<GameSceneController>.instance.uiPlaying.ShowMountButton();
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;

        imgBtMount = MonoInstance<GameSceneController>.instance.uiPlaying.objBtMount.GetComponent<UISprite>();

        MonoInstance<GameSceneController>.instance.uiPlaying.imgSummon.depth += 21;
        MonoInstance<GameSceneController>.instance.uiPlaying.imgDismount.depth += 21;
        imgBtMount.depth += 21;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshPanel();
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.HidePressFinger();
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
        MonoInstance<GameSceneController>.instance.uiPlaying.imgSummon.depth -= 21;
        MonoInstance<GameSceneController>.instance.uiPlaying.imgDismount.depth -= 21;
        imgBtMount.depth -= 21;
        MonoInstance<GameSceneController>.instance.uiPlaying.RefreshPanel();
    }
}
