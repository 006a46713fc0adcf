/// <summary>
/// A combat skill node that casts the route's gain (column 2 of a route). Its name and per-level stats come
/// from the skill table through SetNode (DataReader).
/// </summary>
public class GainNode : NodeCombat
{
    public GainNode()
    {
    }
}
