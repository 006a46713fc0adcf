/*
 * Leads the player to open the package from the playing UI. Enter freezes the player by turning
 * off rotation, movement and interaction and stopping the character's movement. It then shows the
 * short package, turns on the playing button mask and raises the package icon to depth 21, keeping
 * the old depth. Each check shows the finger over the package icon when it is inactive, and the
 * step ends when the package UI is active. OnComplete restores the depth, removes the mask and
 * hides the finger.
 */
using UnityEngine;

public class TutorialOpenPackage : Tutorial 
{	
	private Message messageEntry;
	private int originPackageDepth;
	
	public TutorialOpenPackage(string description)
	{
		this.description = description;
	}
	
	public override bool CheckComplete()
	{
		if(MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active == false)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.transform.position));
		}
		
		return MonoInstance<GameSceneController>.instance.uiPackage.gameObject.active;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
		
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		MonoInstance<World>.instance.obleTro_Man.StopMove();
		MonoInstance<GameSceneController>.instance.uiPlaying.ShowShortPackage();
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
		
		originPackageDepth = MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.depth;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.depth = 21;
		MonoInstance<GameSceneController>.instance.uiPlaying.GetComponent<UIPanel>().RebuildAllDrawCalls();
		
		// The package button is activated only when it is inactive, so that the player has a
		// button to press for this step.
		if(!MonoInstance<GameSceneController>.instance.uiPlaying.btPackage.gameObject.activeSelf)
		{
			MonoInstance<GameSceneController>.instance.uiPlaying.btPackage.gameObject.SetActive(true);
		}	
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPlaying.imgPackage.depth = originPackageDepth;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
