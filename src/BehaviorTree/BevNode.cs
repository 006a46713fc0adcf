using System.Collections.Generic;

namespace BehaviorTree
{
    /// <summary>
    /// A node of a creature's behaviour tree: evaluated against the input, then ticked.
    /// </summary>
    public class BevNode
    {
        protected BevNode parentNode;
        protected List<BevNode> childNodes = new List<BevNode>();

        public BevNode(BevNode parentNode)
        {
            this.parentNode = parentNode;
        }

        public BevNode AddChildNode(BevNode node)
        {
            childNodes.Add(node);
            return this;
        }

        /// <summary>
        /// Whether the node can run now; a plain node always can.
        /// </summary>
        public virtual bool Evaluate(BevInputData input)
        {
            return true;
        }

        /// <summary>
        /// One frame of the node's action; a plain node has none and is done at once.
        /// </summary>
        public virtual BevRunningStatus Tick(BevInputData input)
        {
            return BevRunningStatus.k_BRS_Finish;
        }

        /// <summary>
        /// The node is chosen after another one ran.
        /// </summary>
        public virtual void Enter(BevInputData input)
        {
        }

        /// <summary>
        /// Another node is chosen in place of this one.
        /// </summary>
        public virtual void Leave(BevInputData input)
        {
        }
    }
}
