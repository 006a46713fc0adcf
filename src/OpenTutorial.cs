/*
 * Defines a tutorial step that points the player to the tutorial menu. It disables the main menu's
 * option and play buttons, shows the finger and makes the rightDrit pointer move side to side. The
 * step completes when menuTutorialSelect becomes active, and completion enables the buttons again
 * and hides the pointer, finger and message.
 */
using UnityEngine;

public class OpenTutorial : Tutorial
{
	public OpenTutorial(string description)
	{
		this.description = description;
	}

	public override bool CheckComplete()
	{
		return MonoInstance<S_MainMenuController>.instance.menuTutorialSelect.gameObject.active;
	}

	public override void Enter()
	{
		MonoInstance<S_MainMenuController>.instance.menuIntro.ShowMessage(description, UIMessage.MessagePosition.Top);
		TweenPosition component = MonoInstance<S_MainMenuController>.instance.menuIntro.rightDrit.GetComponent<TweenPosition>();
		// The tween starts from the pointer's current position and ends 20 units to the left at
		// the same height. For example, x = 100 moves to x = 80.
		component.from.x = MonoInstance<S_MainMenuController>.instance.menuIntro.rightDrit.transform.localPosition.x;
		component.from.y = MonoInstance<S_MainMenuController>.instance.menuIntro.rightDrit.transform.localPosition.y;
		component.to.x = MonoInstance<S_MainMenuController>.instance.menuIntro.rightDrit.transform.localPosition.x - 20f;
		component.to.y = MonoInstance<S_MainMenuController>.instance.menuIntro.rightDrit.transform.localPosition.y;
		MonoInstance<S_MainMenuController>.instance.menuMain.btOption.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuMain.btPlay.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuMain.finger.gameObject.SetActive(true);
		MonoInstance<S_MainMenuController>.instance.menuMain.GetComponent<UIPanel>().RebuildAllDrawCalls();
	}

	public override void OnComplete()
	{
		MonoInstance<S_MainMenuController>.instance.menuMain.btOption.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuMain.btPlay.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuIntro.rightDrit.gameObject.active = false;
		MonoInstance<S_MainMenuController>.instance.menuMain.finger.gameObject.SetActive(false);
		MonoInstance<S_MainMenuController>.instance.menuIntro.HideMessage();
	}
}
