/*
 * Event operation codes: zero for None, one for Add, two for Sub.
 */
namespace LuaInterface
{
    public enum EventOp : int
    {
        None = 0,
        Add = 1,
        Sub = 2,
    }
}
