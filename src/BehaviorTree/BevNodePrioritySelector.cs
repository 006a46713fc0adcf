namespace BehaviorTree
{
    /// <summary>
    /// Runs the first child, in order, whose evaluation passes.
    /// </summary>
    public class BevNodePrioritySelector : BevNode
    {
        // The child chosen by the last Evaluate, and the one that ran before it.
        private BevNode selectedNode;
        private BevNode runningNode;

        public BevNodePrioritySelector(BevNode parentNode) : base(parentNode)
        {
        }

        public override bool Evaluate(BevInputData input)
        {
            selectedNode = null;
            for (int i = 0; i < childNodes.Count; i++)
            {
                if (childNodes[i].Evaluate(input))
                {
                    selectedNode = childNodes[i];
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A change of child leaves the old one and enters the new one before its tick.
        /// </summary>
        public override BevRunningStatus Tick(BevInputData input)
        {
            if (selectedNode != runningNode)
            {
                if (runningNode != null)
                {
                    runningNode.Leave(input);
                }
                runningNode = selectedNode;
                if (runningNode != null)
                {
                    runningNode.Enter(input);
                }
            }
            if (runningNode == null)
            {
                return BevRunningStatus.k_BRS_Finish;
            }
            return runningNode.Tick(input);
        }
    }
}
