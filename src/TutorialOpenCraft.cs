/*
 * Points the player at the crafting tab inside the package UI. Enter shows a centred message,
 * turns on the package button mask and raises the crafting button and its title to depths 21 and
 * 23, saving the old depths so OnComplete can restore them. Each CheckComplete call shows the
 * press finger over the crafting button if it is not active. The step ends when the crafting tab
 * object becomes active.
 */
using UnityEngine;

public class TutorialOpenCraft : Tutorial 
{	
	private Message messageEntry;
	private int originCraftBtDepth;
	private int originCraftTitleDepth;
	
	public TutorialOpenCraft()
	{
		description = GlobalStringManager.dict["tutorial_open_craft"];
	}
	
	public override bool CheckComplete()
	{
		if(MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active == false)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPackage.imgCrafting.transform.position));
		}
		
		return MonoInstance<GameSceneController>.instance.uiPackage.uiTabCrafting.gameObject.active;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
		
		MonoInstance<GameSceneController>.instance.uiPackage.buttonMask.active = true;
		
		originCraftBtDepth = MonoInstance<GameSceneController>.instance.uiPackage.imgCrafting.depth;
		originCraftTitleDepth = MonoInstance<GameSceneController>.instance.uiPackage.imgCraftingTitle.depth;
		MonoInstance<GameSceneController>.instance.uiPackage.imgCrafting.depth = 21;
		MonoInstance<GameSceneController>.instance.uiPackage.imgCraftingTitle.depth = 23;
		// Rebuilds the package panel's draw calls so the raised depths are drawn.
		MonoInstance<GameSceneController>.instance.uiPackage.uiPanelPackage.RebuildAllDrawCalls();
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPackage.imgCrafting.depth = originCraftBtDepth;
		MonoInstance<GameSceneController>.instance.uiPackage.imgCraftingTitle.depth = originCraftTitleDepth;
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
