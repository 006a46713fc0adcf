/// <summary>
/// A combat skill node that enchants the held weapon (column 0 of a route). Its name and per-level stats come
/// from the skill table through SetNode (DataReader).
/// </summary>
public class EnhanceNode : NodeCombat
{
    public EnhanceNode()
    {
    }
}
