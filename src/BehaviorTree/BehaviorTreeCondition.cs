/// <summary>
/// Name:行为条件接口
/// Desc:一般是指示条件传入
/// Date:2013-7-1
/// </summary>
namespace BehaviorTree
{
    /// <summary>
    /// Base of composable conditions. Each subclass answers ExternalCondition for an arbitrary
    /// input object, and the Not, And, Or and Xor nodes pass that same input down to their
    /// operands, so whole expression trees are evaluated from a single call.
    /// </summary>
    public abstract class BehaviorTreeCondition
    {
        /// <summary>
        /// 是否为是条件 
        /// </summary>
        /// <param name="rInput">条件真伪</param>
        public abstract bool ExternalCondition(object rInput);
    }

    /// <summary>
    /// 逻辑条件 是
    /// </summary>
    public class ConditionTrue : BehaviorTreeCondition
    {
        /// <summary>
        /// 恒返回是条件
        /// </summary>
        public override bool ExternalCondition(object rInput)
        {
            // Ignores rInput and always passes.
            return true;
        }
    }

    /// <summary>
    /// 逻辑条件  非
    /// </summary>
    public class ConditionFalse : BehaviorTreeCondition
    {
        /// <summary>
        /// 恒返回非条件
        /// </summary>
        public override bool ExternalCondition(object rInput)
        {
            // Ignores rInput and always fails.
            return false;
        }

    }

    /// <summary>
    ///逻辑条件 非条件节点 
    /// </summary>
    public class ConditionNot : BehaviorTreeCondition
    {
        /// <summary>
        /// Must not be null, because ExternalCondition dereferences it without checking.
        /// </summary>
        private BehaviorTreeCondition mOperand;

        /// <summary>
        /// 构造
        /// </summary>
        public ConditionNot(BehaviorTreeCondition rOperand)
        {
            mOperand = rOperand;
        }

        /// <summary>
        /// 获得传入的条件的反面
        /// </summary>
        public override bool ExternalCondition(object rInput)
        {
            return (!mOperand.ExternalCondition(rInput));
        }
    }

    /// <summary>
    /// 逻辑条件 并条件
    /// </summary>
    public class ConditionAnd : BehaviorTreeCondition
    {
        /// <summary>
        /// Both operands must be non-null, since each may be dereferenced during evaluation.
        /// </summary>
        private BehaviorTreeCondition mOperandL;
        private BehaviorTreeCondition mOperandR;

        /// <summary>
        /// 构造
        /// </summary>
        public ConditionAnd(BehaviorTreeCondition rOperandL, BehaviorTreeCondition rOperandR)
        {
            mOperandL = rOperandL;
            mOperandR = rOperandR;
        }

        /// <summary>
        /// 取两个条件的并
        /// </summary>
        public override bool ExternalCondition(object rInput)
        {
            // && short-circuits: when the left operand is false, the right one is never evaluated,
            // so any side effects it has are skipped.
            return ((mOperandL.ExternalCondition(rInput)) && (mOperandR.ExternalCondition(rInput)));
        }
    }

    /// <summary>
    /// 逻辑条件  或条件
    /// </summary>
    public class ConditionOr : BehaviorTreeCondition
    {
        private BehaviorTreeCondition mOperandL;
        private BehaviorTreeCondition mOperandR;

        /// <summary>
        /// 构造
        /// </summary>
        public ConditionOr(BehaviorTreeCondition rOperandL, BehaviorTreeCondition rOperandR)
        {
            mOperandL = rOperandL;
            mOperandR = rOperandR;
        }

        /// <summary>
        /// 取两个条件的或
        /// </summary>
        public override bool ExternalCondition(object rInput)
        {
            // || short-circuits: when the left operand is true, the right one is never evaluated.
            return ((mOperandL.ExternalCondition(rInput)) || (mOperandR.ExternalCondition(rInput)));
        }
    }

    /// <summary>
    /// 逻辑条件 异或
    /// </summary>
    public class ConditionXor : BehaviorTreeCondition
    {
        private BehaviorTreeCondition mOperandL;
        private BehaviorTreeCondition mOperandR;

        /// <summary>
        /// 构造
        /// </summary>
        public ConditionXor(BehaviorTreeCondition rOperandL, BehaviorTreeCondition rOperandR)
        {
            mOperandL = rOperandL;
            mOperandR = rOperandR;
        }
        /// <summary>
        /// 取两条件异或
        /// </summary>
        public override bool ExternalCondition(object rInput)
        {
            // ^ always evaluates both operands. The result is true only when exactly one of them
            // holds, so true ^ true gives false.
            return ((mOperandL.ExternalCondition(rInput)) ^ (mOperandR.ExternalCondition(rInput)));
        }
    }
}
