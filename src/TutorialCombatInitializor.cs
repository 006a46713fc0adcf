/*
 * Sets up the combat tutorial. It hides every game panel except the playing panel and its pause
 * button, refills the playing item bar, and locks all player input. It then stores a fixed,
 * ordered list of tutorial steps on TutorialManager. The steps lead the player to a chest to take
 * wood planks and sticks, then to a craft table to make a wooden sword. They then go to an enemy
 * and through taking damage, and end with selecting the sword and attacking.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialCombatInitializor : ITutorialInitializor
{
    #region ITutorialInitializor implementation

    public void Initialize()
    {
        MonoInstance<GameSceneController>.instance.uiPackage.Hide();
        MonoInstance<GameSceneController>.instance.uiConverter.Hide();
        MonoInstance<GameSceneController>.instance.uiShop.Hide();
        MonoInstance<GameSceneController>.instance.uiChest.Hide();
        MonoInstance<GameSceneController>.instance.uiPortal.Hide();
        // uiPlaying is hidden with the other panels, and then its GameObject and pause button are
        // switched back on.
        MonoInstance<GameSceneController>.instance.uiPlaying.Hide();
        MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.btPause.gameObject.active = true;

        MonoInstance<GameSceneController>.instance.uiPlaying.InitialItemPackage();

        // All four input flags start off; individual steps switch on the ones they need in their
        // Enter.
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;

        var tutorialList = new List<Tutorial>();

        // Each stop uses a show-target, move-to-target, show-target triple: the move target is one
        // unit higher in y than the first highlight, and the second highlight is one unit lower in
        // z.
        tutorialList.Add(new TutorialShowTarget(new Vector3((float)75.5, 33.5f, (float)65.5)));
        tutorialList.Add(new TutorialMoveToTarget(new Vector3((float)75.5, 34.5f, (float)65.5)));
        tutorialList.Add(new TutorialShowTarget(new Vector3((float)75.5, 33.5f, (float)64.5)));
        // Prompt texts are looked up in GlobalStringManager.dict by key, so every key used here
        // has to be present there.
        tutorialList.Add(new TutorialOpenChest(GlobalStringManager.dict["tutorial_open_chest"]));
        tutorialList.Add(new TutorialSelectItemInChest(GlobalStringManager.dict["tutorial_chest_select_woodplank"], Block.woodPlank.blockID));
        // The trailing numbers are the amounts passed to each step: 4 wood planks, 2 wood sticks,
        // and later 1 wood sword.
        tutorialList.Add(new TutorialSwapItemToPackage(GlobalStringManager.dict["tutorial_chest_swap_woodplank"], Block.woodPlank.blockID, 4));
        tutorialList.Add(new TutorialSelectItemInChest(GlobalStringManager.dict["tutorial_chest_select_woodstick"], Item.woodStick.id));
        tutorialList.Add(new TutorialSwapItemToPackage(GlobalStringManager.dict["tutorial_chest_swap_woodstick"], Item.woodStick.id, 2));
        tutorialList.Add(new TutorialCloseChest());

        tutorialList.Add(new TutorialShowTarget(new Vector3((float)70.5, 33.5f, (float)65.5)));
        tutorialList.Add(new TutorialMoveToTarget(new Vector3((float)70.5, 34.5f, (float)65.5)));
        tutorialList.Add(new TutorialShowTarget(new Vector3((float)70.5, 33.5f, (float)64.5)));
        tutorialList.Add(new TutorialOpenCraftTable(GlobalStringManager.dict["tutorial_open_crafttable"]));
        tutorialList.Add(new TutorialSelectCraft(GlobalStringManager.dict["tutorial_craft_select_woodsword"], Item.woodSword.id));
        tutorialList.Add(new TutorialCraft(GlobalStringManager.dict["tutorial_craft_woodsworld"], Item.woodSword.id, 1));
		tutorialList.Add(new TutorialClosePackage(GlobalStringManager.dict["tutorial_close_package"], UIMessage.MessageSize.Small));

        // Unlike the first two stops, the move target here has the same height as the highlight.
        tutorialList.Add(new TutorialShowTarget(new Vector3(58.5f, 33.5f, 70.5f)));
        tutorialList.Add(new TutorialMoveToTarget(new Vector3(58.5f, 33.5f, 70.5f)));
        tutorialList.Add(new TutorialShowTarget(new Vector3(54.5f, 33.5f, 70.5f)));
        tutorialList.Add(new TutorialShowEnemy(new Vector3(54.5f, 33, 70.5f)));

        // TutorialGetAttacked resumes the enemy and finishes once the player is below full health.
        tutorialList.Add(new TutorialShowHealth());
        tutorialList.Add(new TutorialGetAttacked());
        tutorialList.Add(new TutorialLoseHealth());

        tutorialList.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_woodsword"], Item.woodSword.id));
        tutorialList.Add(new TutorialAttack());

        // Replaces whatever list TutorialManager held before.
        MonoInstance<TutorialManager>.instance.tutorialList = tutorialList;
    }

    /// <summary>
    /// Has no cleanup to do when the tutorial is left.
    /// </summary>
    public void OnQuit()
    {
    }
    #endregion


}
