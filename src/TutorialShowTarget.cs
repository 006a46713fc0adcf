/*
 * Turns the player's view toward targetPosition with input locked. Enter stops the player and
 * computes the look rotation from the camera. Each CheckComplete call blends toward that rotation
 * and reports done once the two are under one degree apart. OnComplete snaps to the exact
 * rotation.
 */
using UnityEngine;

public class TutorialShowTarget : Tutorial
{
    float startTime;
    protected Vector3 targetPosition;
    Quaternion targetRotation;

    public TutorialShowTarget(Vector3 position)
    {
        targetPosition = position;
    }

    public override bool CheckComplete()
    {
        // The blend factor grows by 0.08 per second and Lerp clamps it at 1. At 5 s each call
        // moves 40% of the remaining gap; from 12.5 s on, a call jumps straight to the target.
        float deltaAngle = Quaternion.Angle(World.instance.cytarenVib_Man.GetRotation(), targetRotation);
        if (deltaAngle < 1)
            return true;
        else
            World.instance.cytarenVib_Man.SetRotation(Quaternion.Lerp(World.instance.cytarenVib_Man.GetRotation(), targetRotation, (TimeManager.instance.time - startTime) * 0.08f));
        return false;
    }

    public override void Enter()
    {
        TutorialManager.instance.inputHandler.isRotatable = false;
        TutorialManager.instance.inputHandler.isMovable = false;
        TutorialManager.instance.inputHandler.isInteractable = false;

        startTime = TimeManager.instance.time;
        World.instance.cytarenVib_Man.StopMove();

        Vector3 cameraPos = World.instance.cytarenVib_Man.camTransform.position;
        Vector3 direction = targetPosition - cameraPos;
        targetRotation = Quaternion.LookRotation(direction);
    }

    public override void OnComplete()
    {
        World.instance.cytarenVib_Man.SetRotation(targetRotation);
    }
}
