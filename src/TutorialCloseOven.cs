using System;

/// <summary>
/// Tutorial step: close the oven window.
/// </summary>
public class TutorialCloseOven : Tutorial
{
    public TutorialCloseOven(string description)
    {
        this.description = description;
    }

    public override void Enter() { throw new NotImplementedException(); }

    public override bool CheckComplete() { throw new NotImplementedException(); }

    public override void OnComplete() { throw new NotImplementedException(); }
}
