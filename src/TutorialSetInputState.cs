/*
 * A tutorial step that only sets input permissions. Enter applies the four start flags to the
 * input handler, CheckComplete returns true on every call, and OnComplete applies the four end
 * flags.
 */
using UnityEngine;
using CacheData;

public class TutorialSetInputState : Tutorial
{
    private bool endDiggable;
    private bool endInteractable;
    private bool endMovable;
    private bool endRotatable;
    private bool startDiggable;
    private bool startInteractable;
    private bool startMovable;
    private bool startRotatable;

    /// <summary>
    /// Arguments go movable, rotatable, interactable, diggable for the start state, then the same
    /// four for the end state. For example, (false, true, false, false, true, true, true, true)
    /// allows only turning at the start and everything at the end.
    /// </summary>
    public TutorialSetInputState(bool startMovable, bool startRotatable, bool startInteractable,bool startDiggable, bool endMovable, bool endRotatable, bool endInteractable,bool endDiggable)
    {
        this.startMovable = startMovable;
        this.startRotatable = startRotatable;
        this.startInteractable = startInteractable;
        this.startDiggable = startDiggable;
        this.endMovable = endMovable;
        this.endRotatable = endRotatable;
        this.endInteractable = endInteractable;
        this.endDiggable = endDiggable;
    }

    public override bool CheckComplete()
    {
        return true;
    }

    public override void Enter()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = startRotatable;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = startMovable;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = startInteractable;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = startDiggable;
        // Turning movement off also calls StopMove, so obleTro_Man is told to stop as the flag is
        // cleared.
        if (!startMovable)
        {
            MonoInstance<World>.instance.obleTro_Man.StopMove();
        }
    }

    public override void OnComplete()
    {
        MonoInstance<TutorialManager>.instance.inputHandler.isRotatable = endRotatable;
        MonoInstance<TutorialManager>.instance.inputHandler.isMovable = endMovable;
        MonoInstance<TutorialManager>.instance.inputHandler.isInteractable = endInteractable;
        MonoInstance<TutorialManager>.instance.inputHandler.isDiggable = endDiggable;
    }
}
