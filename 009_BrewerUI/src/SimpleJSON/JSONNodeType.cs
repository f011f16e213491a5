/*
 * Node kinds numbered from 1, so default(JSONNodeType), which is 0, matches no member, not even
 * None.
 */
namespace SimpleJSON
{
    public enum JSONNodeType
    {
        Array = 1,
        Object = 2,
        String = 3,
        Number = 4,
        NullValue = 5,
        Boolean = 6,
        None = 7,
    }
}
