/*
 * Prepares the game scene for the planting and food tutorial and hands TutorialManager its ordered
 * list of steps. It hides the main UI panels, turns the playing UI object and its pause button
 * back on, initialises the item package bar and locks rotation, movement and interaction. The
 * steps then run in list order through digging, collecting, ploughing, sowing, growing and
 * harvesting, placing and using an oven, and eating. OnQuit does nothing.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPlantAndFoodInitializor : ITutorialInitializor {

	public void Initialize()
	{
		MonoInstance<GameSceneController>.instance.uiPackage.Hide();
		MonoInstance<GameSceneController>.instance.uiConverter.Hide();
		MonoInstance<GameSceneController>.instance.uiShop.Hide();
		MonoInstance<GameSceneController>.instance.uiChest.Hide();
		MonoInstance<GameSceneController>.instance.uiPortal.Hide();
		MonoInstance<GameSceneController>.instance.uiPlaying.Hide();

		// Comes after uiPlaying.Hide(), so the playing UI object and its pause button end up
		// active.
		MonoInstance<GameSceneController>.instance.uiPlaying.gameObject.active = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.btPause.gameObject.active = true;
		
		MonoInstance<GameSceneController>.instance.uiPlaying.InitialItemPackage();
		
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		
		// The list order is the order in which the steps are given to the manager.
		List<Tutorial> tutorials = new List<Tutorial>();
		tutorials.Add(new TutorialShowTarget(new Vector3(69.5f, 33.5f, 74.5f)));
		tutorials.Add(new TutorialDigging(GlobalStringManager.dict["tutorial_digging_grass"], BlockType.Grass));
		tutorials.Add(new TutorialCollect(GlobalStringManager.dict["tutorial_collect_seed"], 12, 6));
		
		// TutorialSetInputState entries sit between groups of steps. This one and the one before
		// the oven pass all eight flags as false, while the one before sowing sets only the
		// seventh to true.
		tutorials.Add(new TutorialSetInputState(false, false, false, false, false, false, false, false));
		tutorials.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_woodhoe"], Item.woodHoe.id));
		tutorials.Add(new TutorialPlough(GlobalStringManager.dict["tutorial_plough"]));
		
		tutorials.Add(new TutorialSetInputState(false, false, false, false, false, false, true, false));
		tutorials.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_seed"], 12));
		tutorials.Add(new TutorialPlaceBlock(GlobalStringManager.dict["tutorial_sow"], BlockType.Wheat));
		tutorials.Add(new TutorialWheatGrowth(GlobalStringManager.dict["tutorial_wheat_growth"]));
		
		tutorials.Add(new TutorialShowTargetWheat(Vector3.zero));
		tutorials.Add(new TutorialDigging(GlobalStringManager.dict["tutorial_digging_wheat"], BlockType.Wheat));
		tutorials.Add(new TutorialCollect(GlobalStringManager.dict["tutorial_collect_wheat"], Item.ripeWheat.id, 4));
		
		tutorials.Add(new TutorialSetInputState(false, false, false, false, false, false, false, false));
		tutorials.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_oven"], 241));
		tutorials.Add(new TutorialPlaceBlock(GlobalStringManager.dict["tutorial_place_oven"], BlockType.Oven));
		tutorials.Add(new TutorialShowTargetOven(Vector3.zero));

		tutorials.Add(new TutorialOpenOven(GlobalStringManager.dict["tutorial_open_oven"]));
		tutorials.Add(new TutorialSelectInOven(GlobalStringManager.dict["tutorial_select_oven_bread"], Item.bread.id));
		tutorials.Add(new TutorialAddMaterialInOven(GlobalStringManager.dict["tutorial_add_bread"], Item.bread.id));
		
		tutorials.Add(new TutorialOpenFuelDialog(GlobalStringManager.dict["tutorial_open_fuel"]));
		tutorials.Add(new TutorialSelectFuel(GlobalStringManager.dict["tutorial_select_fuel_woodplank"], 33));
		tutorials.Add(new TutorialOvenWait(GlobalStringManager.dict["tutorial_oven_wait_bread"]));
		tutorials.Add(new TutorialSelectConverterProduct(GlobalStringManager.dict["tutorial_oven_get_bread"], Item.bread.id, 1));
		
		tutorials.Add(new TutorialCloseOven(GlobalStringManager.dict["tutorial_close_oven"]));
		
		tutorials.Add(new TutorialShowFoodLevel());
		tutorials.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_select_bread"], Item.bread.id));
		tutorials.Add(new TutorialEat(GlobalStringManager.dict["Tutorial_eat_bread"], Item.bread.id));
		
		// Assigns a new list to the manager, replacing any list it already holds.
		MonoInstance<TutorialManager>.instance.tutorialList = tutorials;
	}
	
	public void OnQuit()
	{
		
	}
}
