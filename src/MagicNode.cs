/// <summary>
/// A combat skill node that shoots the route's projectile (column 1 of a route). Its name and per-level stats come
/// from the skill table through SetNode (DataReader).
/// </summary>
public class MagicNode : NodeCombat
{
    public MagicNode()
    {
    }
}
