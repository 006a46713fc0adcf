/*
 * A TutorialMove that takes its message from the caller, allows rotating as well as moving, and
 * refreshes the playing panel on entry. Distance counting and completion are inherited from
 * TutorialMove.CheckComplete.
 */
using UnityEngine;

public class TutorialMoveAround : TutorialMove
{
	public TutorialMoveAround(string description, float distance)
		: base(distance)
	{
		this.description = description;
	}

	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
		lastPosition = MonoInstance<World>.instance.cytarenVib_Man.transform.position;
		MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
		NewUIPlaying uiPlaying = MonoInstance<GameSceneController>.instance.uiPlaying;
		uiPlaying.joyStick.Show();
		MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = MonoInstance<TutorialManager>.instance.trTutorialPanel.InverseTransformPoint(uiPlaying.joyStick.transform.position);
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
		MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;
		uiPlaying.RefreshPanel();
	}

	public override void OnComplete()
	{
		// The base cleanup runs first (masks, message, forbid planes, block region and package).
		// Movement and rotation are then locked and the character is stopped, so it does not keep
		// walking into the next step.
		base.OnComplete();
		MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
		MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;
		MonoInstance<World>.instance.cytarenVib_Man.StopMove();
	}
}
