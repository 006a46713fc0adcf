/*
 * Defines a tutorial step that waits for the player to leave the select menu. Enter shows the hint
 * at the top, disables the select menu's edit, close, ad, daily-bonus and achievement buttons, and
 * shows the pointing finger. CheckComplete reports the step done once menuSelect is no longer
 * active. OnComplete enables those buttons again, hides the finger and hides the message.
 */
using UnityEngine;

public class OpenNewWorld : Tutorial
{
	public OpenNewWorld(string description)
	{
		this.description = description;
	}

	public override bool CheckComplete()
	{
		return !MonoInstance<S_MainMenuController>.instance.menuSelect.gameObject.activeSelf;
	}

	public override void Enter()
	{
		MonoInstance<S_MainMenuController>.instance.menuIntro.ShowMessage(description, UIMessage.MessagePosition.Top);
		MonoInstance<S_MainMenuController>.instance.menuSelect.btEdit.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuSelect.btClose.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuSelect.btShowAd.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuSelect.btDailyBouns.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuSelect.achievement.isEnabled = false;
		MonoInstance<S_MainMenuController>.instance.menuSelect.NewFinger.gameObject.SetActive(true);
		// Rebuilds the panel's draw calls so the disabled buttons and the finger show at once.
		MonoInstance<S_MainMenuController>.instance.menuSelect.GetComponent<UIPanel>().RebuildAllDrawCalls();
	}

	public override void OnComplete()
	{
		MonoInstance<S_MainMenuController>.instance.menuSelect.btClose.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuSelect.btShowAd.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuSelect.btDailyBouns.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuSelect.achievement.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuSelect.btEdit.isEnabled = true;
		MonoInstance<S_MainMenuController>.instance.menuSelect.NewFinger.gameObject.SetActive(false);
		MonoInstance<S_MainMenuController>.instance.menuIntro.HideMessage();
	}
}
