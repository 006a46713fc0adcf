using System;

/// <summary>
/// Tutorial step: put the material of the chosen product into the oven.
/// </summary>
public class TutorialAddMaterialInOven : Tutorial
{
    private int itemID;

    public TutorialAddMaterialInOven(string description, int itemID)
    {
        this.description = description;
        this.itemID = itemID;
    }

    public override void Enter() { throw new NotImplementedException(); }

    public override bool CheckComplete() { throw new NotImplementedException(); }

    public override void OnComplete() { throw new NotImplementedException(); }
}
