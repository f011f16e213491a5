/*
 * An immutable value tying a table index to a type string and an optional direction, which stays
 * null when the caller omits it.
 */
using ma;
using SimpleJSON;

namespace SydeRel.UA.Objects
{
    public struct TableBehavior
    {
        public TableBehavior(uint TableIndex, string Type, string Direction = null)
        {
            this.Type = Type;
            this.Direction = Direction;
            this.TableIndex = TableIndex;
        }

        public string Type { get; }

        public string Direction { get; }

        public uint TableIndex { get; }
    }
}
