using System;

/// <summary>
/// Tutorial step: attack the enemy with the held weapon.
/// </summary>
public class TutorialAttack : Tutorial
{
    public TutorialAttack()
    {
    }

    public override void Enter() { throw new NotImplementedException(); }

    public override bool CheckComplete() { throw new NotImplementedException(); }

    public override void OnComplete() { throw new NotImplementedException(); }
}
