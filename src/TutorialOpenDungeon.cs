/*
 * Has the player pick the dungeon tab in the portal UI. Enter shows a centred message and lifts
 * the tab and its title by 24 depth levels. The step ends when the portal UI reports the Dungeon
 * portal type. OnComplete lowers both by the same 24, rebuilds the portal list panel and hides the
 * finger.
 */
using UnityEngine;

public class TutorialOpenDungeon : Tutorial 
{
	private Message messageEntry;
	
	public TutorialOpenDungeon(string description)
	{
		this.description = description;
	}
	
	public override bool CheckComplete()
	{
		// Whenever the finger is inactive, converts the dungeon tab's world position into the
		// tutorial panel's local space and shows the finger there.
		if(MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active == false)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPortal.imgTabDungeon.transform.position));
		}
		
		return MonoInstance<GameSceneController>.instance.uiPortal.GetCurrentPortalType() == PortalType.Dungeon;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
		
		// These are relative changes, and OnComplete subtracts exactly 24 from each, so the two
		// amounts must stay equal.
		MonoInstance<GameSceneController>.instance.uiPortal.imgTabDungeon.depth += 24;
		MonoInstance<GameSceneController>.instance.uiPortal.imgDungeonTitle.depth += 24;
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPortal.imgTabDungeon.depth -= 24;
		MonoInstance<GameSceneController>.instance.uiPortal.imgDungeonTitle.depth -= 24;
		MonoInstance<GameSceneController>.instance.uiPortal.portalList.GetComponent<UIPanel>().RebuildAllDrawCalls();
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
