/*
 * Tutorial step that points out the health gauge. Enter shows a small centred message, fully
 * restores the player through OnRecoveryAll and activates the button mask. It also raises the
 * three health images by 24 depth and places the up arrow on the health container. OnComplete
 * reverses the mask, the depth and the arrow. The step finishes on a touch or mouse press once one
 * second has passed.
 */
using UnityEngine;

public class TutorialShowHealth : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;

    float startTime;

    public TutorialShowHealth()
    {
        description = GlobalStringManager.dict["tutorial_show_health"];
    }

    public override bool CheckComplete()
    {
        if (TimeManager.instance.time - startTime < DURATION_TIME)
            return false;
        if (!(Input.touchCount > 0 || Input.GetMouseButtonDown(0)))
            return false;
        return true;
    }

    public override void Enter()
    {
        messageEntry = GameSceneController.instance.uiMessage.ShowMessage(
            description, UIMessage.MessageSize.Small, UIMessage.MessagePosition.Center);
        startTime = TimeManager.instance.time;
        World.instance.cytarenVib_Man.OnRecoveryAll();
        {
            GameSceneController.instance.uiPlaying.buttonMask.active = true;
            // 增加层次
            GameSceneController.instance.uiPlaying.imgHealth.depth += 24;
            GameSceneController.instance.uiPlaying.imgHealthBack.depth += 24;
            GameSceneController.instance.uiPlaying.imgHealthContainer.depth += 24;
            GameSceneController.instance.uiPlaying.ShowHealth();

            GameSceneController.instance.uiPlaying.RefreshPanel();
            TutorialManager.instance.arrowUp.enabled = true;
            // Converting into trTutorialPanel's local space lets the arrow, which is positioned
            // through localPosition, sit over the container.
            TutorialManager.instance.arrowUp.transform.localPosition = TutorialManager.instance.trTutorialPanel.InverseTransformPoint(
                GameSceneController.instance.uiPlaying.imgHealthContainer.transform.position);
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        {// clear buttonMask
            // The depths below must drop by the same 24 added in Enter, or the health images stay
            // layered above other widgets.
            GameSceneController.instance.uiPlaying.buttonMask.active = false;
            // 恢复层次
            GameSceneController.instance.uiPlaying.imgHealth.depth -= 24;
            GameSceneController.instance.uiPlaying.imgHealthBack.depth -= 24;
            GameSceneController.instance.uiPlaying.imgHealthContainer.depth -= 24;

            TutorialManager.instance.arrowUp.enabled = false;
        }
    }
}
