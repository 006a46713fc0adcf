/*
 * Leads the player to the mount tab in the package UI and prepares one tameable entity. Enter
 * shows a message, masks the package buttons, lifts the mount button and title by 25 depth levels,
 * adjusts that entity's favorability and calls UnlockTamedEntity(7). Each check shows the finger
 * over the mount button when it is inactive, and the step ends when the mount tab is active.
 * OnComplete closes the message, hides the finger, sets forbidFeed and lowers the depths by 25.
 */
using UnityEngine;

public class TutorialOpenMount : Tutorial 
{	
	private Message messageEntry;
	private int index;
	
	public TutorialOpenMount(string description, int index)
	{
		this.description = description;
		this.index = index;
	}
	
	public override bool CheckComplete()
	{
		if(MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active == false)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPackage.imgMount.transform.position));
		}
		
		return MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.gameObject.active;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
		MonoInstance<GameSceneController>.instance.uiPackage.buttonMask.active = true;
		MonoInstance<GameSceneController>.instance.uiPackage.imgMount.depth += 25;
		MonoInstance<GameSceneController>.instance.uiPackage.imgMountTitle.depth += 25;
		MonoInstance<GameSceneController>.instance.uiPackage.uiPanelPackage.RebuildAllDrawCalls();
		
		TamedEntity tmpEntity = MonoInstance<World>.instance.tamedEntityManager.entitiesCanBeTamed[index];
		// index must be a valid position in entitiesCanBeTamed. Favorability is set one below the
		// success value; for example, a success value of 10 leaves it at 9.
		tmpEntity.summoningFavorability = tmpEntity.summoningSucceedFavorability - 1;
		MonoInstance<World>.instance.tamedEntityManager.UnlockTamedEntity(7);
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.HidePressFinger();
		MonoInstance<GameSceneController>.instance.uiPackage.uiTabMount.forbidFeed = true;
		MonoInstance<GameSceneController>.instance.uiPackage.imgMount.depth -= 25;
		MonoInstance<GameSceneController>.instance.uiPackage.imgMountTitle.depth -= 25;
	}
}
