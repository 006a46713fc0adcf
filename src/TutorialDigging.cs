/*
 * Tutorial step that has the player dig a block of a target type. Enter enables digging and
 * interaction, locks rotation, turns on full drop probability, clears TutorialManager's block list
 * and starts a finger hold-press animation at the panel centre. CheckComplete shows a press-wave
 * effect once, 0.3 time units after Enter, and defers completion to TutorialManager.CheckBlock.
 * OnComplete turns these settings and effects back off.
 */
using UnityEngine;

public class TutorialDigging : Tutorial
{
    private UIMessage.MessageEntry messageEntry;
    BlockType targetBlockType;

    float animationStartTime;
    /// <summary>
    /// Guards the press wave so it is positioned and activated only once.
    /// </summary>
    bool isPressAnimationStart = false;

    public TutorialDigging(string description, BlockType blockType)
        {
            this.description = description;
            targetBlockType = blockType;
        }

    public override bool CheckComplete()
    {
        if (!isPressAnimationStart)
        {
            if (MonoInstance<TimeManager>.instance.time - animationStartTime > 0.3f)
            {
                MonoInstance<TutorialManager>.instance.objPressWave.transform.localPosition = new Vector3(-6f, -3f, 0f);
                MonoInstance<TutorialManager>.instance.objPressWave.SetActiveRecursively(true);
                isPressAnimationStart = true;
            }
        }
        return MonoInstance<TutorialManager>.instance.CheckBlock(targetBlockType);
    }

    public override void Enter()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = true;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = true;
        // Rotation stays locked during this step, and OnComplete does not switch it back on.
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = false;

        MonoInstance<TutorialManager>.instance.fullDropProbability = true;
        messageEntry = MonoInstance<GameSceneController>.instance.uiMessage.ShowMessage(description, UIMessage.MessageSize.Medium, UIMessage.MessagePosition.Top);
        MonoInstance<TutorialManager>.instance.ClearBlockList();
        MonoInstance<TutorialManager>.instance.imgFinger.active = true;
        MonoInstance<TutorialManager>.instance.imgFinger.transform.localPosition = Vector3.zero;
        MonoInstance<TutorialManager>.instance.PlayAnimation("fingerHoldPress");
        animationStartTime = MonoInstance<TimeManager>.instance.time;
    }

    public override void OnComplete()
    {
        messageEntry.ShowOver();
        MonoInstance<TutorialManager>.instance.imgFinger.active = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = false;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = false;
        // Restores normal drops, so full drop probability lasts only for this step.
        MonoInstance<TutorialManager>.instance.fullDropProbability = false;
        MonoInstance<TutorialManager>.instance.StopAnimation();
        MonoInstance<TutorialManager>.instance.objPressWave.SetActiveRecursively(false);
    }
}
