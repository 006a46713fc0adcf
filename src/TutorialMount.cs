/*
 * Tutorial step that shows a centred message, hides the short item bar, cancels any held-item drop
 * and allows interaction until the entity stored as entityToBeTamed reports isRiding. OnComplete
 * turns interaction off again, closes the message and calls that entity's ResumeAction.
 */
using UnityEngine;

public class TutorialMount : Tutorial
{
	private Unnamed messageEntry;

	public TutorialMount(string description)
	{
		this.description = description;
	}

	public override bool CheckComplete()
	{
		return MonoInstance<TutorialManager>.instance.entityToBeTamed.isRiding;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
		MonoInstance<GameSceneController>.instance.uiPlaying.HideShortPackage();
		MonoInstance<World>.instance.handHolder.CancelDropItem();
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
	}

	public override void OnComplete()
	{
		MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
		messageEntry.ShowOver();
		MonoInstance<TutorialManager>.instance.entityToBeTamed.ResumeAction();
	}
}
