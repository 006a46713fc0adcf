using System;

/// <summary>
/// A combat skill node; its name and per-level stats come with the skills.
/// </summary>
public class MagicNode : NodeCombat
{
    public MagicNode()
    {
        throw new NotImplementedException();
    }
}
