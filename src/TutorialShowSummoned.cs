/*
 * Aims the view at the summoned entity, raised by half its height. Enter sets that point before
 * base.Enter turns it into a rotation.
 */
using UnityEngine;

public class TutorialShowSummoned : TutorialShowTarget
{
    public TutorialShowSummoned(Vector3 position) : base(position)
    {
        this.targetPosition = position;
    }

    public override void Enter()
    {
        this.targetPosition = TutorialManager.instance.entitySummoned.pos;
        this.targetPosition.y += TutorialManager.instance.entitySummoned.Height / 2;
        base.Enter();
    }
}
