using System;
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

        public virtual bool Evaluate(BevInputData input) { throw new NotImplementedException(); }

        public virtual BevRunningStatus Tick(BevInputData input) { throw new NotImplementedException(); }
    }
}
