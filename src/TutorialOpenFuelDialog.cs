/*
 * Guides the player to open the converter's fuel list. Enter shows a centred message and sets
 * forbidFuel to false. Each check shows the press finger over the fuel button when it is inactive.
 * The step ends once the fuel list dialog is active, and OnComplete sets forbidFuel back to true,
 * closes the message and hides the finger.
 */
using UnityEngine;

public class TutorialOpenFuelDialog : Tutorial 
{
	private Message messageEntry;
	
	public TutorialOpenFuelDialog(string description)
	{
		this.description = description;
	}
	
	public override bool CheckComplete()
	{
		if(MonoInstance<TutorialManager>.instance.imgFinger.gameObject.active == false)
		{
			MonoInstance<TutorialManager>.instance.ShowPressFinger(MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(MonoInstance<GameSceneController>.instance.uiConverter.imgFuelButton.transform.position));
		}
		
		return MonoInstance<GameSceneController>.instance.uiConverter.ojDialogFuelList.active;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
		MonoInstance<GameSceneController>.instance.uiConverter.forbidFuel = false;
	}
	
	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiConverter.forbidFuel = true;
		MonoInstance<TutorialManager>.instance.HidePressFinger();
	}
}
