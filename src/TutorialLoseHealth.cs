/*
 * Tutorial step that shows a centred health message, lifts the three health images 24 depth levels
 * above the mask while the button mask blocks other controls, and ends on a tap or click that
 * comes at least one second after entry. OnComplete undoes each change Enter made by the same 24
 * and closes the message Enter opened, so the two must run as a pair. It then empties package slot
 * 0, adds a wood sword and switches slots 0 and 7.
 */
using UnityEngine;

public class TutorialLoseHealth : Tutorial
{
	private const float DURATION_TIME = 1f;

	private Unnamed messageEntry;

	private float startTime;

	public TutorialLoseHealth()
	{
		description = GlobalStringManager.dict["tutorial_lose_health"];
	}

	public override bool CheckComplete()
	{
		// The time is measured from the value stored in Enter, so a tap at 0.6 s is ignored and
		// cannot dismiss the message before it has been shown for a second.
		if (MonoInstance<TimeManager>.instance.time - startTime < 1f)
		{
			return false;
		}
		if (UnityEngine.Input.touchCount <= 0 && !UnityEngine.Input.GetMouseButtonDown(0))
		{
			return false;
		}
		return true;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
		startTime = MonoInstance<TimeManager>.instance.time;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgHealth.depth += 24;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgHealthBack.depth += 24;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgHealthContainer.depth += 24;
		MonoInstance<GameSceneController>.instance.uiPlaying.ShowHealth();
		MonoInstance<GameSceneController>.instance.uiPlaying.RefreshPanel();
	}

	public override void OnComplete()
	{
		messageEntry.ShowOver();
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgHealth.depth -= 24;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgHealthBack.depth -= 24;
		MonoInstance<GameSceneController>.instance.uiPlaying.imgHealthContainer.depth -= 24;
		MonoInstance<World>.instance.itemPackage.itemEntrys[0] = ItemPackageEntry.emptyPackageEntry;
		MonoInstance<World>.instance.itemPackage.AddItem(Item.woodSword.id, 1, -1);
		MonoInstance<World>.instance.itemPackage.SwitchItem(0, 7);
	}
}
