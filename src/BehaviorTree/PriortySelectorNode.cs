namespace BehaviorTree
{
    /// <summary>
    /// Priority selector: picks the first child, in order, that evaluates true and ticks it. When
    /// the pick changes, the branch that ran before is transitioned out first.
    /// </summary>
    public class PriortySelectorNode : BehaviorTreeNode
    {
        protected const int InvalidIndex = -1;

        // The child picked by the last Evaluate, and the child that ran last.
        protected int mSelectIndexCur = InvalidIndex;
        protected int mSelectIndexLast = InvalidIndex;

        public PriortySelectorNode(BehaviorTreeNode rParentNode, BehaviorTreeCondition rCondition = null) :
            base(rParentNode, rCondition)
        {
        }

        protected override bool EvaluateInternal(object rInput)
        {
            mSelectIndexCur = InvalidIndex;
            for (int i = 0; i < mChildren.Count; i++)
            {
                if (mChildren[i].Evaluate(rInput))
                {
                    mSelectIndexCur = i;
                    return true;
                }
            }
            return false;
        }

        protected override void TransitionInternal(object rInput)
        {
            if (CheckIndexSafe(mSelectIndexLast))
            {
                mChildren[mSelectIndexLast].Transition(rInput);
            }
            mSelectIndexLast = InvalidIndex;
        }

        protected override NodeRunningStatus TickInternal(object rInput, object rOutput)
        {
            if (CheckIndexSafe(mSelectIndexCur) && mSelectIndexCur != mSelectIndexLast)
            {
                if (CheckIndexSafe(mSelectIndexLast))
                {
                    mChildren[mSelectIndexLast].Transition(rInput);
                }
                mSelectIndexLast = mSelectIndexCur;
            }

            NodeRunningStatus status = NodeRunningStatus.Finish;
            if (CheckIndexSafe(mSelectIndexLast))
            {
                status = mChildren[mSelectIndexLast].Tick(rInput, rOutput);
                if (status == NodeRunningStatus.Finish)
                {
                    mSelectIndexLast = InvalidIndex;
                    mSelectIndexCur = InvalidIndex;
                }
            }
            return status;
        }
    }
}
