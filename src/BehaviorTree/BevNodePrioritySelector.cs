namespace BehaviorTree
{
    /// <summary>
    /// Runs the first child, in order, whose evaluation passes.
    /// </summary>
    public class BevNodePrioritySelector : BevNode
    {
        public BevNodePrioritySelector(BevNode parentNode) : base(parentNode)
        {
        }
    }
}
