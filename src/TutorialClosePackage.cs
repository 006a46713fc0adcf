using System;

/// <summary>
/// Tutorial step: close the package window.
/// </summary>
public class TutorialClosePackage : Tutorial
{
    private UIMessage.MessageSize size;

    public TutorialClosePackage(string description, UIMessage.MessageSize size)
    {
        this.description = description;
        this.size = size;
    }

    public override void Enter() { throw new NotImplementedException(); }

    public override bool CheckComplete() { throw new NotImplementedException(); }

    public override void OnComplete() { throw new NotImplementedException(); }
}
