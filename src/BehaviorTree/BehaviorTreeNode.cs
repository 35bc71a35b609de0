using System.Collections.Generic;

namespace BehaviorTree
{
    /// <summary>
    /// Base of the tree's nodes: a parent, children, and a precondition that gates Evaluate.
    /// </summary>
    public class BehaviorTreeNode
    {
        protected BehaviorTreeNode mParent;
        protected List<BehaviorTreeNode> mChildren = new List<BehaviorTreeNode>();
        protected BehaviorTreeCondition mCondition;

        public BehaviorTreeNode(BehaviorTreeNode rParentNode, BehaviorTreeCondition rCondition = null)
        {
            mParent = rParentNode;
            mCondition = rCondition;
        }

        /// <summary>
        /// Adds a child at the end (lowest priority so far) and makes this node its parent.
        /// </summary>
        public BehaviorTreeNode AddChild(BehaviorTreeNode rChild)
        {
            rChild.mParent = this;
            mChildren.Add(rChild);
            return this;
        }

        /// <summary>
        /// True when the precondition (if any) passes and the node itself can run.
        /// </summary>
        public bool Evaluate(object rInput)
        {
            if (mCondition != null && !mCondition.ExternalCondition(rInput))
            {
                return false;
            }
            return EvaluateInternal(rInput);
        }

        /// <summary>
        /// Leaves the node, for example when a selector switches to another branch.
        /// </summary>
        public void Transition(object rInput)
        {
            TransitionInternal(rInput);
        }

        public NodeRunningStatus Tick(object rInput, object rOutput)
        {
            return TickInternal(rInput, rOutput);
        }

        protected virtual bool EvaluateInternal(object rInput)
        {
            return true;
        }

        protected virtual void TransitionInternal(object rInput)
        {
        }

        protected virtual NodeRunningStatus TickInternal(object rInput, object rOutput)
        {
            return NodeRunningStatus.Finish;
        }

        protected bool CheckIndexSafe(int index)
        {
            return index >= 0 && index < mChildren.Count;
        }
    }
}
