/*
 * Guides the player to the entity stored as entityToBeTamed. Enter sets the target at the entity's
 * mid-height and shows a centred cutout. After one second, CheckComplete removes the masks,
 * unlocks movement and rotation and shows an indicator arrow, which it re-aims on every poll. The
 * step ends when the character is within 2.5 units of the target, and OnComplete then locks
 * movement again.
 */
using UnityEngine;

public class TutorialMoveToMount : Tutorial
{
	private Unnamed messageEntry;

	private float startTime;

	private Vector3 targetPosition;

	public TutorialMoveToMount(string description)
	{
		this.description = description;
	}

	public override bool CheckComplete()
	{
		// The isMovable check means this block runs on the first poll after one second and then
		// not again while isMovable stays true.
		if (MonoInstance<TimeManager>.instance.time - startTime > 1f && !MonoInstance<TutorialManager>.instance.inputHandler.isMovable)
		{
			MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
			MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
			MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
			MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
			MonoInstance<TutorialManager>.instance.objIndicateArrow.SetActiveRecursively(true);
			MonoInstance<GameSceneController>.instance.uiPlaying.joyStick.Show();
			MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
			MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
		}
		SetIndicateArrow();
		return Vector3.Distance(targetPosition, MonoInstance<World>.instance.cytarenVib_Man.pos) < 2.5f;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		targetPosition = MonoInstance<TutorialManager>.instance.entityToBeTamed.pos;
		targetPosition.y += MonoInstance<TutorialManager>.instance.entityToBeTamed.Height / 2f;
		MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
		MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = Vector3.zero;
		MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = new Vector3(2.5f, 2.5f, 1f);
		startTime = MonoInstance<TimeManager>.instance.time;
	}

	public override void OnComplete()
	{
		MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
		MonoInstance<TutorialManager>.instance.objIndicateArrow.SetActiveRecursively(false);
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<World>.instance.cytarenVib_Man.StopMove();
		messageEntry.ShowOver();
	}

	private void SetIndicateArrow()
	{
		Vector3 vector = Camera.main.WorldToScreenPoint(targetPosition);
		// A negative z means the target is behind the camera, and the screen point is negated
		// before the arrow angle is computed.
		if (vector.z < 0f)
		{
			vector *= -1f;
		}
		// Takes the offset from the screen centre and scales it so the width spans 800 units; both
		// axes divide by the width to keep the aspect ratio. For example, on a screen 1600 wide, x
		// = 1200 gives (1200 − 800) × 800 / 1600 = 200.
		float x = (vector.x - (float)(Screen.width / 2)) * 800f / (float)Screen.width;
		float y = (vector.y - (float)(Screen.height / 2)) * 800f / (float)Screen.width;
		Vector2 from = new Vector2(x, y);
		// Vector2.Angle gives an unsigned angle from 0 to 180, so the angle is negated for targets
		// right of centre to rotate the arrow clockwise from up.
		float num = Vector2.Angle(from, Vector2.up);
		if (x > 0f)
		{
			num = 0f - num;
		}
		MonoInstance<TutorialManager>.instance.trIndicateArrow.rotation = Quaternion.Euler(0f, 0f, num);
	}
}
