using System.Collections.Generic;

/// <summary>
/// Fills the tutorial list of the basic course: turn the view, walk, then dig stone.
/// </summary>
public class TutorialBasicInitializor : ITutorialInitializor
{
    public void Initialize()
    {
        // Every panel is hidden first. Then the playing panel's object and its pause button are
        // turned back on, as the other courses do.
        MonoInstance<GameSceneController>.instance.uiPackage.Hide();
        MonoInstance<GameSceneController>.instance.uiConverter.Hide();
        MonoInstance<GameSceneController>.instance.uiShop.Hide();
        MonoInstance<GameSceneController>.instance.uiChest.Hide();
        MonoInstance<GameSceneController>.instance.uiPortal.Hide();
        MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
        MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.btPause.gameObject.active = true;

        MonoInstance<GameSceneController>.instance.uiPlaying.InitialItemPackage();

        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;

        var tutorialList = new List<Tutorial>();
        tutorialList.Add(new TutorialRotateCamera(90f));
        tutorialList.Add(new TutorialMove(5f));
        tutorialList.Add(new TutorialShowPickaxe());
        // Stone collecting turns on moving, turning and tapping; digging is turned on here.
        tutorialList.Add(new TutorialSetInputState(false, false, false, false, false, false, false, true));
        tutorialList.Add(new TutorialStoneCollect(4));

        MonoInstance<TutorialManager>.instance.tutorialList = tutorialList;
    }

    public void OnQuit()
    {
    }
}
