/*
 * Guides the player to walk to a world position. Enter shows a top message, darkens the screen
 * with a cutout mask and places a light 1.5 units below the target. The first CheckComplete call
 * made more than a second after Enter, while movement is still locked, removes the masks, unlocks
 * rotation and movement, and shows the joystick and the direction arrow. Every call re-aims the
 * arrow, and the step ends when the player is within 2.5 units of the target. OnComplete hides the
 * masks, light and arrow and closes the message.
 */
using UnityEngine;

public class TutorialMoveToTarget : Tutorial 
{
	private Message messageEntry;
	private float startTime;
	private Vector3 targetPosition;
	
	public TutorialMoveToTarget(Vector3 position)
	{
		description = GlobalStringManager.dict["tutorial_move_to_target"];
		targetPosition = position;
	}
	
	public override bool CheckComplete()
	{
		// The isMovable == false test lets this unlock block run only once, because the block
		// itself sets isMovable to true.
		if (MonoInstance<TimeManager>.instance.time - startTime > 1.0f && MonoInstance<TutorialManager>.instance.inputHandler.isMovable == false) 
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
		
		// Straight-line distance in world units. For example, a target at (10,0,0) and a player at
		// (8,0,0) are 2 apart, and 2 < 2.5 completes the step.
		return Vector3.Distance(targetPosition, MonoInstance<World>.instance.obleTro_Man.pos) < 2.5f;
	}
	
	public override void Enter()
	{
		messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
		
		MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
		MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = Vector3.zero;
		MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = new Vector3(2.5f, 2.5f, 1);
		
		MonoInstance<TutorialManager>.instance.indicateLight.SetActiveRecursively(true);
		MonoInstance<TutorialManager>.instance.indicateLight.transform.localPosition = targetPosition - new Vector3(0, 1.5f, 0);
		
		// Base time for the one-second delay tested in CheckComplete.
		startTime = MonoInstance<TimeManager>.instance.time;
	}
	
	public override void OnComplete()
	{
		MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
		MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
		MonoInstance<TutorialManager>.instance.indicateLight.SetActiveRecursively(false);
		MonoInstance<TutorialManager>.instance.objIndicateArrow.SetActiveRecursively(false);
		messageEntry.ShowOver();
	}
	
	/// <summary>
	/// Turns the on-screen arrow about Z so that it points from the screen centre toward the
	/// target's projected screen position.
	/// </summary>
	void SetIndicateArrow()
	{
		Vector3 pos2D = Camera.main.WorldToScreenPoint(targetPosition);
        // WorldToScreenPoint gives a negative z when the target is behind the camera, and in that
        // case the whole point is negated.
        if (pos2D.z < 0) pos2D *= -1;
        // Takes the offset from the screen centre and scales it to an 800-wide reference. For
        // example, on a 1600-wide screen, x = 1200 gives (1200 - 800) * 800 / 1600 = 200.
        float distance2D_x = (pos2D.x - Screen.width / 2) * 800 / Screen.width;
        float distance2D_y = (pos2D.y - Screen.height/ 2) * 800 / Screen.width;

        Vector2 distance2D = new Vector2(distance2D_x, distance2D_y);
        // Vector2.Angle is unsigned (0 to 180), so the next line negates it for targets right of
        // centre. For example, an offset of (200, 0) gives 90, which becomes -90.
        float angle2D = Vector2.Angle(distance2D, Vector2.up);
        if (distance2D_x > 0) angle2D = -angle2D;

        MonoInstance<TutorialManager>.instance.trIndicateArrow.rotation = Quaternion.Euler(0, 0, angle2D);
	}
}
