/*
 * Tutorial step that asks the player to gather a set number of one item while a black mask with a
 * cutout marks where that item is. Enter shows the prompt, unlocks movement and rotation, shows
 * the joystick, turns on the black mask and records the start time. After a short delay,
 * CheckComplete places the cutout over the item's screen position, drops both masks on any touch
 * or click, and reports done once the package holds enough. OnComplete hides both masks, stops the
 * player's movement and closes the message.
 */
using UnityEngine;

public class TutorialCollect : Tutorial
{

    int itemID;
    int itemCount;

    UIMessage.MessageEntry messageEntry;
    /// <summary>
    /// Time at which Enter ran, read from TimeManager; CheckComplete measures its delay from it.
    /// </summary>
    float startTime = 0f;

    public TutorialCollect(string description, int itemID, int amount)
        {
            this.description = description;
            this.itemID = itemID;
            itemCount = amount;
        }

    public override bool CheckComplete()
    {
        // For the first 0.9 time units after Enter the step can't finish and the cutout isn't
        // placed yet.
        if (MonoInstance<TimeManager>.instance.time - startTime < 0.9f)
            return false;

        if (MonoInstance<TimeManager>.instance.time - startTime > 0.9f)
        {
            // The cutout is placed once: this runs only while the black mask is on and the cutout
            // is off, and switching the cutout on stops it from running again.
            if (MonoInstance<TutorialManager>.instance.objBlackMask.active && !MonoInstance<TutorialManager>.instance.objCutoutMask.active)
            {
                MonoInstance<TutorialManager>.instance.objCutoutMask.active = true;
                Vector3 targetPosition = MonoInstance<FallObjectController>.instance.GetTargetPosition(itemID);
                targetPosition.y += 0.1f;
                if (targetPosition == Vector3.zero)
                {
                    MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = Vector3.zero;
                }
                else
                {
                    Vector3 targetViewportPoint = Camera.main.WorldToScreenPoint(targetPosition);
                    if (targetViewportPoint.z < 0)
                        targetViewportPoint *= -1;

                    // Maps the screen point to mask-local units, scaling both axes by
                    // 800/Screen.width; e.g. on a 1600x900 screen a point at (1200, 450) gives
                    // ((1200-800)*800/1600, 0) = (200, 0). Screen.width / 2 and Screen.height / 2
                    // are integer divisions.
                    MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition = new Vector3((targetViewportPoint.x - Screen.width / 2) * 800 / Screen.width,
                                                                                      (targetViewportPoint.y - Screen.height / 2) * 800 / Screen.width,
                                                                                      MonoInstance<TutorialManager>.instance.trCutoutMask.localPosition.z);
                }
            }
        }

        // Any active touch or a left-click this frame removes both masks, whether or not the item
        // has been collected yet.
        if (Input.touchCount > 0 || Input.GetMouseButtonDown(0))
        {
            MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
            MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
        }

        // Compares with >=, so if the package already holds enough, the step finishes as soon as
        // the 0.9 delay has passed.
        return MonoInstance<World>.instance.itemPackage.GetItemCount(itemID) >= itemCount;
    }

    public override void Enter()
    {
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);

        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.joyStick.Show();

        MonoInstance<TutorialManager>.instance.objBlackMask.active = true;
        MonoInstance<TutorialManager>.instance.trCutoutMask.localScale = Vector3.one;

        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = true;
        MonoInstance<GameSceneController>.instance.uiPlaying.buttonMask.active = false;

        startTime = MonoInstance<TimeManager>.instance.time;
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = true;
        MonoInstance<TutorialManager>.instance.objBlackMask.active = false;
        MonoInstance<TutorialManager>.instance.objCutoutMask.active = false;
        MonoInstance<World>.instance.obleTro_Man.StopMove();

        messageEntry.ShowOver();
    }
}
