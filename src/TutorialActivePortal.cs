using System;

/// <summary>
/// Tutorial step: activate the portal just built.
/// </summary>
public class TutorialActivePortal : Tutorial
{
    public TutorialActivePortal(string description)
    {
        this.description = description;
    }

    public override void Enter() { throw new NotImplementedException(); }

    public override bool CheckComplete() { throw new NotImplementedException(); }

    public override void OnComplete() { throw new NotImplementedException(); }
}
