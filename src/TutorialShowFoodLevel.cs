/*
 * Tutorial step that points out the food gauge. Enter shows a centred message, sets the player's
 * hunger and food level to 8, and turns on the button mask. It also lifts the three food images 24
 * depth steps and places the up arrow over the food container. OnComplete undoes the mask, the
 * depth and the arrow, so the amount added and removed must stay equal. The step completes on a
 * touch or mouse press at least one second after Enter.
 */
using UnityEngine;

public class TutorialShowFoodLevel : Tutorial
{
    const float DURATION_TIME = 1f;
    Unnamed messageEntry;

    float startTime;

    public TutorialShowFoodLevel()
    {
        description = GlobalStringManager.dict["tutorial_show_foodlevel"];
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
            description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Center);
        startTime = TimeManager.instance.time;
        World.instance.cytarenVib_Man.hungerMgr.Reset(8, 0f, 0f);
        World.instance.cytarenVib_Man.manStatus.SetFoodLevel(8);
        {
            GameSceneController.instance.uiPlaying.buttonMask.active = true;
            // 增加层次
            GameSceneController.instance.uiPlaying.imgFood.depth += 24;
            GameSceneController.instance.uiPlaying.imgFoodBack.depth += 24;
            GameSceneController.instance.uiPlaying.imgFoodContainer.depth += 24;
            // 显示食物
            GameSceneController.instance.uiPlaying.ShowFood();

            GameSceneController.instance.uiPlaying.RefreshPanel();
            TutorialManager.instance.arrowUp.enabled = true;
            // The arrow is placed through localPosition, so the container's world position is
            // first converted into trTutorialPanel's local space.
            TutorialManager.instance.arrowUp.transform.localPosition = TutorialManager.instance.trTutorialPanel.InverseTransformPoint(
                GameSceneController.instance.uiPlaying.imgFoodContainer.transform.position);
        }
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        {// clear buttonMask
            // Turning the mask off and lowering the same three images by 24 restores the layering
            // that was in place before Enter.
            GameSceneController.instance.uiPlaying.buttonMask.active = false;
            // 恢复层次
            GameSceneController.instance.uiPlaying.imgFood.depth -= 24;
            GameSceneController.instance.uiPlaying.imgFoodBack.depth -= 24;
            GameSceneController.instance.uiPlaying.imgFoodContainer.depth -= 24;

            TutorialManager.instance.arrowUp.enabled = false;
        }
    }
}
