/*
 * Defines a tutorial step that waits for the select menu to open. While the step runs, the option
 * and tutorial buttons are disabled and the play finger is shown. The step completes once
 * menuSelect becomes active, and OnComplete undoes those changes and hides the message.
 */
using UnityEngine;

public class OpenPlay : Tutorial
{
	public OpenPlay(string description)
	{
		this.description = description;
	}

	public override bool CheckComplete()
	{
		return MonoInstance<S_MainMenuController>.instance.menuSelect.gameObject.activeSelf;
	}

	public override void Enter()
	{
		MonoInstance<S_MainMenuController>.instance.menuIntro.ShowMessage(description, UIMessage.MessagePosition.Top);
		MonoInstance<S_MainMenuController>.instance.menuMain.btOption.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.btTutorial.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.PlayFinger.gameObject.SetActive(true);
		MonoInstance<S_MainMenuController>.instance.menuMain.GetComponent<UIPanel>().RebuildAllDrawCalls();
	}

	public override void OnComplete()
	{
		MonoInstance<S_MainMenuController>.instance.menuMain.btOption.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.btTutorial.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.PlayFinger.gameObject.SetActive(false);
		MonoInstance<S_MainMenuController>.instance.menuIntro.HideMessage();
	}
}
