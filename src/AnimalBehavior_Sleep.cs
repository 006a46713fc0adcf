using BehaviorTree;

/// <summary>
/// The creature's sleep behaviour.
/// </summary>
public class AnimalBehavior_Sleep : BevNode
{
    public AnimalBehavior_Sleep(BevNode parentNode) : base(parentNode)
    {
    }
}
