/*
 * Sets up the mount tutorial. It hides all listed panels, then reactivates the playing UI with its
 * pause button and item package. It also locks rotation, movement and interaction, leaving each
 * step to unlock what it needs. It then builds the ordered step list and hands it to
 * TutorialManager, whose Update runs the steps in that order. The steps lead the player to the
 * animal, through feeding, taming, riding and dismounting, and then through the package to feed a
 * mount and summon one.
 */
using System.Collections.Generic;
using UnityEngine;

public class TutorialMountInitializor : ITutorialInitializor
{
	public void Initialize()
	{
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
		List<Tutorial> list = new List<Tutorial>();
		list.Add(new TutorialShowMount(12));
		list.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_mount_target"]));
		list.Add(new TutorialMoveToMount(GlobalStringManager.dict["tutorial_mount_get_close"]));
		list.Add(new TutorialShowMount(12));
		// The item chosen here and the one chosen later in TutorialSelectFeed are both
		// Item.orange.id.
		list.Add(new TutorialSelectItem(GlobalStringManager.dict["tutorial_mount_select_apple"], Item.orange.id));
		list.Add(new TutorialFeed(GlobalStringManager.dict["tutorial_mount_feed"]));
		list.Add(new TutorialTame(GlobalStringManager.dict["tutorial_mount_tame"]));
		list.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_mount_tame_over"]));
		list.Add(new TutorialMount(GlobalStringManager.dict["tutorial_mount_mount"]));
		// With 30, this step ends once the distance walked, summed over each poll, exceeds 30
		// units.
		list.Add(new TutorialMoveAround(GlobalStringManager.dict["tutorial_mount_move"], 30f));
		list.Add(new TutorialDismount(GlobalStringManager.dict["tutorial_mount_dismount"]));
		list.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_message_mount_favor"]));
		list.Add(new TutorialOpenPackage(GlobalStringManager.dict["tutorial_mount_open_package"]));
		list.Add(new TutorialOpenMount(GlobalStringManager.dict["tutorial_open_mount"], 4));
		list.Add(new TutorialSelectMount(GlobalStringManager.dict["tutorial_select_mount"], 4));
		list.Add(new TutorialSummoningFavor(GlobalStringManager.dict["tutorial_summoning_favor"]));
		list.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_message_favor"], UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center));
		list.Add(new TutorialUIFeed(GlobalStringManager.dict["tutorial_ui_feed"]));
		list.Add(new TutorialSelectFeed(GlobalStringManager.dict["tutorial_select_feed"], Item.orange.id));
		list.Add(new TutorialFeedWait(GlobalStringManager.dict["tutorial_feed_digestion"]));
		list.Add(new TutorialSelectMount(GlobalStringManager.dict["tutorial_select_unicorn"], 7));
		list.Add(new TutorialSelectSummoning(GlobalStringManager.dict["tutorial_select_summoning"], 7));
		list.Add(new TutorialClosePackage(GlobalStringManager.dict["tutorial_close_package"], UIMessage.MessageSize.Small));
		list.Add(new TutorialSummon(GlobalStringManager.dict["tutorial_message_summoning"]));
		list.Add(new TutorialShowSummoned(Vector3.zero));
		list.Add(new TutorialShowMessage(GlobalStringManager.dict["tutorial_mount_summoned"]));
		MonoInstance<TutorialManager>.instance.tutorialList = list;
	}

	/// <summary>
	/// Called from TutorialManager.QuitTutorial after the last step. It calls ResumeAction on the
	/// entity stored as entitySummoned.
	/// </summary>
	public void OnQuit()
	{
		MonoInstance<TutorialManager>.instance.entitySummoned.ResumeAction();
	}
}
