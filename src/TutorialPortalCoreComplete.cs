/*
 * Works like the portal step but for a single position: the player must place one PortalBase block
 * at hintPosition. Enter marks that block for update, resets isCompleted and enables movement and
 * interaction with digging off. CheckBuildingComplete sets isCompleted when the placement is
 * correct, CheckComplete reports it, and OnComplete locks input again.
 */
using UnityEngine;

public class TutorialPortalCoreComplete : Tutorial
{
	Vector3i hintPosition;
	bool isCompleted;
	
	private Message messageEntry;
	
	public TutorialPortalCoreComplete(Vector3i position)
	{
		hintPosition = position;
		description = GlobalStringManager.dict["tutorial_portal_core_complete"];
	}

	/// <summary>
	/// Ignores position, always refreshes the hint block and leaves isCompleted as it is.
	/// </summary>
	public void CheckAndRevert(Vector3i position)
	{
		MonoInstance<World>.instance.obleTro_Map.MarkBlockUpdate(hintPosition.x, hintPosition.y, hintPosition.z);
	}
	
	/// <summary>
	/// Returns false silently for any other block type. A PortalBase placed anywhere else shows the
	/// wrong-place error and returns false, so only an exact match with hintPosition completes the
	/// step.
	/// </summary>
	public bool CheckBuildingComplete(BlockType blockType, Vector3i position)
	{
		if (blockType != BlockType.PortalBase)
		{
			return false;
		}
	
		if (position != hintPosition)
		{
			// Show Message
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_wrong_place"]);
			return false;
		}

		isCompleted = true;
		return true;
	}

	public override bool CheckComplete()
	{
		return isCompleted;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
		MonoInstance<World>.instance.handHolder.CancelDropItem();
		FillWithShadowBlock();
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;	
		MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
		isCompleted = false;
	}
	
	private void FillWithShadowBlock()
	{
		MonoInstance<World>.instance.obleTro_Map.MarkBlockUpdate(hintPosition.x, hintPosition.y, hintPosition.z);
	}	
	
	public override void OnComplete()
	{		
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;	
		MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
		
		messageEntry.ShowOver();
	}
}
