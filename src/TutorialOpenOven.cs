/*
 * Asks the player to open an oven. Enter enables interaction, shows a top message, plays the
 * finger-press animation at the panel origin and sets forbidFuel on the converter UI. The step
 * ends once the converter UI is active, and OnComplete undoes the finger, animation and
 * interaction changes.
 */
using UnityEngine;

public class TutorialOpenOven : Tutorial 
{
	private Message messageEntry;
	
	public TutorialOpenOven(string description)
	{
		this.description = description;
	}
	
	public override bool CheckComplete()
	{
		return MonoInstance<GameSceneController>.instance.uiConverter.gameObject.active;
	}
	
	public override void Enter()
	{
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		MonoInstance<TutorialManager>.instance.imgFinger.active = true;
		
		MonoInstance<TutorialManager>.instance.imgFinger.transform.localPosition = Vector3.zero;
		
		MonoInstance<TutorialManager>.instance.PlayAnimation("fingerPress");
		
		// TutorialOpenFuelDialog.Enter later clears this flag, and its OnComplete sets it again.
		MonoInstance<GameSceneController>.instance.uiConverter.forbidFuel = true;
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.imgFinger.active = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		
		MonoInstance<TutorialManager>.instance.StopAnimation();
	}
}
