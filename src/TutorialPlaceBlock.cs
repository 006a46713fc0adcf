/*
 * Asks the player to place a block of a given type. Enter shows a top message, hides the short
 * package, cancels any held drop item and enables rotation, movement and interaction. The step
 * ends when the manager reports a placed block of that type. OnComplete closes the message and
 * turns only interaction off.
 */
using UnityEngine;

public class TutorialPlaceBlock : Tutorial 
{
	private Message messageEntry;
	private BlockType blockType;
	
	public TutorialPlaceBlock(string description, BlockType type)
	{
		this.description = description;
		this.blockType = type;
	}
	
	public override bool CheckComplete()
	{
		return MonoInstance<TutorialManager>.instance.CheckPlacedBlock(blockType);
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
		MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
		MonoInstance<World>.instance.handHolder.CancelDropItem();
		// Clearing the manager's placed-block list here means that only blocks placed after this
		// step starts can complete it.
		MonoInstance<TutorialManager>.instance.ClearPlacedBlockList();
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;	
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
	}
}
