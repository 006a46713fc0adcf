/*
 * Aims the view at the oven's grid position plus half a unit on each axis, set before base.Enter
 * runs.
 */
using UnityEngine;

public class TutorialShowTargetOven : TutorialShowTarget
{
    public TutorialShowTargetOven(Vector3 position) : base(position)
    {
    }

    public override void Enter()
    {
        targetPosition = (Vector3)TutorialManager.instance.OvenPos + new Vector3(0.5f, 0.5f, 0.5f);
        base.Enter();
    }
}
