//=============================================================================
// 非优先权选择节点 NonePrioritySelector Node
//=============================================================================

namespace BehaviorTree
{
    /// <summary>
    /// 不提供优先权条件选择节点 如果该节点是执行状态 则不检查优先权
    /// </summary>
    public class NonePrioritySelectorNode : PriortySelectorNode
    {
        /// <summary>
        /// 构造 
        /// </summary>
        /// <param name="rParentNode">父节点</param>
        /// <param name="rCondition">条件</param>
        public NonePrioritySelectorNode(BehaviorTreeNode rParentNode, BehaviorTreeCondition rCondition = null) :
            base(rParentNode, rCondition)
        {
        }

        /// <summary>
        /// 内部评估条件节点 如果存在执行子节点 执行该节点的评估 否则执行优先选择父类的评估
        /// </summary>
        protected override bool EvaluateInternal(object rInput)
        {
            // The child chosen on the last pass gets the first claim whenever mSelectIndexCur
            // passes CheckIndexSafe.
            if (CheckIndexSafe(mSelectIndexCur))
            {
                BehaviorTreeNode lBranch = this.mChildren[mSelectIndexCur];

                        // If the running child still passes, it keeps the selection even when an
                        // earlier child would now pass. This is what drops priority while a branch
                        // is running.
                        if (lBranch.Evaluate(rInput))
                        {
                            return true;
                        }
            }

            // Otherwise the inherited priority evaluation runs and may pick a different child.
            return base.EvaluateInternal(rInput);
        }
    }
}
