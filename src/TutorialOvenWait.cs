/*
 * Shows a centred message and waits until TutorialManager reports that the converter has finished,
 * then closes the message.
 */
using UnityEngine;

public class TutorialOvenWait : Tutorial 
{	
	private Message messageEntry;
	
	public TutorialOvenWait(string description)
	{
		this.description = description;
	}
	
	public override bool CheckComplete()
	{
		return MonoInstance<TutorialManager>.instance.IsConverterFinished;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
	}
}
