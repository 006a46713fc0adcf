/*
 * Aims the view at the wheat's grid position plus half a unit on each axis, set before base.Enter
 * runs.
 */
using UnityEngine;

public class TutorialShowTargetWheat : TutorialShowTarget
{
    public TutorialShowTargetWheat(Vector3 position) : base(position)
    {
    }

    public override void Enter()
    {
        targetPosition = (Vector3)TutorialManager.instance.WheatPos + new Vector3(0.5f, 0.5f, 0.5f);
        base.Enter();
    }
}
