/*
 * Asks the player to open a chest. Enter enables interaction, shows a top message and plays the
 * finger-press animation at the panel origin. The step ends once the chest UI object is active.
 * OnComplete then closes the message, hides the finger, turns interaction off again and stops the
 * animation.
 */
using UnityEngine;

public class TutorialOpenChest : Tutorial 
{
	private Message messageEntry;
	
	public TutorialOpenChest(string description)
	{
		this.description = description;
	}
	
	public override bool CheckComplete()
	{
		return MonoInstance<GameSceneController>.instance.uiChest.gameObject.active;
	}
	
	public override void Enter()
	{
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
		MonoInstance<TutorialManager>.instance.imgFinger.active = true;
		
		MonoInstance<TutorialManager>.instance.imgFinger.transform.localPosition = Vector3.zero;
		
		MonoInstance<TutorialManager>.instance.PlayAnimation("fingerPress");
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.imgFinger.active = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		
		MonoInstance<TutorialManager>.instance.StopAnimation();
		
	}
}
