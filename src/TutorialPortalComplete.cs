/*
 * Runs a step where the player must place Portal blocks on each of a list of hint positions.
 * portalCompleteList keeps one flag per hint position. A Portal block placed there sets the flag,
 * and CheckAndRevert clears it. isCompleted is recomputed on each Portal placement and read by
 * CheckComplete. Enter marks every hint block for update, resets isCompleted and enables movement
 * and interaction with digging off. OnComplete locks all input again.
 */
using UnityEngine;
using System.Collections.Generic;

public class TutorialPortalComplete : Tutorial
{
	List<Vector3i> portalHintList;
	List<bool> portalCompleteList;
	bool isCompleted;
	
	private Message messageEntry;
	
	public TutorialPortalComplete(List<Vector3i> portalList)
	{
		description = GlobalStringManager.dict["tutorial_portal_complete"];
		portalHintList = portalList;
		portalCompleteList = new List<bool>();
		for(int i = 0;i < portalList.Count;i++)
		{
			portalCompleteList.Add(false);
		}
	}	
	
	/// <summary>
	/// Clears the flag and refreshes the block for each hint entry that equals position. A position
	/// that is not in the list changes nothing, and isCompleted is not changed.
	/// </summary>
	public void CheckAndRevert(Vector3i position)
	{
		Map map = MonoInstance<World>.instance.obleTro_Map;
		for(int i = 0;i < portalHintList.Count;i++)
		{
			if(portalHintList[i] == position)
			{
				map.MarkBlockUpdate(portalHintList[i].x, portalHintList[i].y, portalHintList[i].z);
				portalCompleteList[i] = false;
			}
		}
	}
	
	public bool CheckBuildingComplete(BlockType blockType, Vector3i position)
	{
		if (blockType != BlockType.Portal)
		{
			return false;
		}
	
		bool rightPosition = false;
		// Starts true, and any unfilled slot sets it false. For example, with three hints where
		// two were filled earlier, placing on the third leaves every flag true and completes the
		// step.
		isCompleted = true;
		for(int i = 0;i < portalHintList.Count;i++)
		{
			if(portalHintList[i] == position)
			{
				portalCompleteList[i] = true;
				rightPosition = true;
			}
			
			if(!portalCompleteList[i])
			{
				isCompleted = false;
			}
		}
		
		// A Portal block off every hint position shows the wrong-place error. The method returns
		// true only when position matched at least one hint.
		if(!rightPosition)
		{
			// Show Message
			MonoInstance<GameSceneController>.instance.uiMessage.ShowErrorMessage(GlobalStringManager.dict["error_wrong_place"]);
		}
		
		return rightPosition;
	}

	public override bool CheckComplete()
	{
		return isCompleted;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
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
		Map map = MonoInstance<World>.instance.obleTro_Map;
		for(int i = 0;i < portalHintList.Count;i++)
		{
			map.MarkBlockUpdate(portalHintList[i].x, portalHintList[i].y, portalHintList[i].z);
		}		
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
