using System;

/// <summary>
/// A combat skill node; its name and per-level stats come with the skills.
/// </summary>
public class GainNode : NodeCombat
{
    public GainNode()
    {
        throw new NotImplementedException();
    }
}
