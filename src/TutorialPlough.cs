/*
 * Asks the player to plough. Enter shows a top message, hides the short package, cancels any held
 * drop item and enables rotation, movement and interaction while turning digging off. The step
 * ends when the manager's IsPloughed flag is true. OnComplete disables interaction and closes the
 * message.
 */
using UnityEngine;

public class TutorialPlough : Tutorial 
{
	private Message messageEntry;

	public TutorialPlough(string description)
	{
		this.description = description;
	}

	public override bool CheckComplete()
	{
		return MonoInstance<TutorialManager>.instance.IsPloughed;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
		MonoInstance<World>.instance.handHolder.CancelDropItem();
		// Resetting the flag here means that ploughing done before this step cannot complete it.
		MonoInstance<TutorialManager>.instance.IsPloughed = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
	}
	
	public override void OnComplete()
	{
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		
		messageEntry.ShowOver();
	}
}
