using System.Collections.Generic;

/// <summary>
/// Fills the tutorial list of the build course: walk (which hands out the wood), see the holes, then
/// fill them with wood.
/// </summary>
public class TutorialBuildInitializor : ITutorialInitializor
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
        tutorialList.Add(new TutorialMove(5f));
        tutorialList.Add(new TutorialShowHoles());
        // The holes in the ground ahead of where the walk ends.
        var holes = new List<Vector3i>();
        for (int x = 69; x <= 71; x++)
        {
            holes.Add(new Vector3i(x, 32, 78));
        }
        // The walk handed out the wood the holes are filled with.
        tutorialList.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_wood"], (int)BlockType.New_Wood_23));
        tutorialList.Add(new TutorialCompleteBuilding(holes));

        MonoInstance<TutorialManager>.instance.tutorialList = tutorialList;
    }

    public void OnQuit()
    {
    }
}
