/*
 * Three preset strictness levels from Strong to Weak, plus Manual.
 */
namespace FuzzyString
{
    public enum FuzzyStringComparisonTolerance : int
    {
        Strong = 0,
        Normal = 1,
        Weak = 2,
        Manual = 3,
    }
}
