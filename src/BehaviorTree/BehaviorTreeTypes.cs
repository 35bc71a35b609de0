/*
 * Status values for behavior-tree nodes: action lifecycle, running result with a negative error
 * code, and parallel finish rule.
 */
namespace BehaviorTree
{
    public enum NodeActionStaus : int
    {
        Ready = 1,
        Running = 2,
        Finish = 3,
    }

    public enum NodeRunningStatus : int
    {
        Executing = 0,
        Finish = 1,
        TransitionError = -1,
    }

    public enum ParallelFinishCondition : int
    {
        OR = 1,
        AND = 2,
    }
}
