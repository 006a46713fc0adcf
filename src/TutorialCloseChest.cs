using System;

/// <summary>
/// Tutorial step: close the chest window.
/// </summary>
public class TutorialCloseChest : Tutorial
{
    public TutorialCloseChest()
    {
    }

    public override void Enter() { throw new NotImplementedException(); }

    public override bool CheckComplete() { throw new NotImplementedException(); }

    public override void OnComplete() { throw new NotImplementedException(); }
}
