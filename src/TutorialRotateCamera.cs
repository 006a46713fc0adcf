/*
 * A tutorial step that teaches turning the view. Enter hides the HUD groups and shows the black
 * and cutout masks around the arrow, along with the circle and the swipe-animated finger; only
 * rotation input is allowed. Each CheckComplete call adds the angle between obleTro_Man's current
 * and last seen rotation to a running total. It drops the masks once any turn is seen and finishes
 * when the total exceeds the angle passed to the constructor. OnComplete removes the masks, arrow,
 * circle and finger and closes the message.
 */
using UnityEngine;
using CacheData;

public class TutorialRotateCamera : Tutorial
{
    private float angleNeedRotate;
    private float angleRotated;
    private string animSwipe = "tutorialSwipe";
    private Quaternion lastRotation;
    private Unnamed messageEntry;

    public TutorialRotateCamera(float rotateAngle)
    {
        this.angleNeedRotate = rotateAngle;
        this.description = GlobalStringManager.dict["tutorial_change_view"];
    }

    public override bool CheckComplete()
    {
        // Quaternion.Angle is never negative, so the total only grows. Turning 30 degrees left and
        // then 30 right counts as 60, not 0.
        angleRotated += Mathf.Abs(Quaternion.Angle(MonoInstance<World>.instance.obleTro_Man.GetRotation(), lastRotation));
        lastRotation = MonoInstance<World>.instance.obleTro_Man.GetRotation();

        // The masks go away on the first poll that sees any turn, but the step keeps running until
        // the total passes angleNeedRotate.
        if (angleRotated > 0.0f)
        {
            MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
            MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
        }

        // The test is strictly greater than. With 90 required, three polls of 30 degrees give
        // exactly 90, and the step waits for more turning.
        return angleRotated > angleNeedRotate;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Top);
        MonoInstance<GameSceneController>.instance.uiPlaying.objPlayerStatus.SetActive(false);
        MonoInstance<GameSceneController>.instance.uiPlaying.shortPackage.SetActive(false);
        MonoInstance<GameSceneController>.instance.uiPlaying.testView.SetActive(false);
        MonoInstance<GameSceneController>.instance.uiPlaying.money.SetActive(false);
        MonoInstance<GameSceneController>.instance.uiPlaying.buttons.SetActive(false);
        MonoInstance<GameSceneController>.instance.uiPlaying.btPause.SetActive(false);
        // Taking the starting rotation here means the first CheckComplete measures only turning
        // done after Enter.
        lastRotation = MonoInstance<World>.instance.obleTro_Man.GetRotation();

        MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
        MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
        MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition =
            MonoInstance<TutorialManager>.instance.imgArrow.transform.localPosition;
        // Enlarges the cutout 2.5 times around the arrow; OnComplete sets the scale back to one.
        MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = new Vector3(2.5f, 2.5f, 1.0f);

        MonoInstance<TutorialManager>.instance.imgArrow.active = true;
        MonoInstance<TutorialManager>.instance.imgCircle.active = true;

        MonoInstance<TutorialManager>.instance.imgFinger.active = true;
        MonoInstance<TutorialManager>.instance.PlayAnimation(animSwipe);

        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
    }

    public override void OnComplete()
    {

        MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
        MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
        MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = Vector3.one;

        MonoInstance<TutorialManager>.instance.imgArrow.active = false;
        MonoInstance<TutorialManager>.instance.imgCircle.active = false;
        MonoInstance<TutorialManager>.instance.imgFinger.active = false;
        MonoInstance<TutorialManager>.instance.StopAnimation();
        messageEntry.ShowOver();

    }
}
