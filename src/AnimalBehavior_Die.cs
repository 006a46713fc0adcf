using BehaviorTree;

/// <summary>
/// The creature's dying behaviour.
/// </summary>
public class AnimalBehavior_Die : BevNode
{
    public AnimalBehavior_Die(BevNode parentNode) : base(parentNode)
    {
    }
}
