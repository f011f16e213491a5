/*
 * Array node of the SimpleJSON tree, backed by an ordered list of child nodes. Its indexers never
 * throw: an out-of-range read returns a JSONLazyCreator tied to this array, while an out-of-range
 * or keyed write appends, with null stored as JSONNull. Text output comes in compact and indented
 * forms, and Serialize writes a type tag, the count and then each child.
 */
using System;
using System.IO;
using System.Collections;
using System.Collections.Generic;

namespace SimpleJSON
{
    public class JSONArray : JSONNode, IEnumerable
    {
        private List<JSONNode> m_List = new List<JSONNode>();

        public override JSONNodeType Tag { get { return JSONNodeType.Array; } }
        public override bool IsArray { get { return true; } }

        /// <summary>
        /// On an empty array, setting index 5 appends at index 0 instead of growing to index 5.
        /// </summary>
        public override JSONNode this[int aIndex]
        {
            get
            {
                if (aIndex < 0 || aIndex >= m_List.Count)
                    return new JSONLazyCreator(this);
                return m_List[aIndex];
            }
            set
            {
                if (value == null)
                    value = new JSONNull();
                if (aIndex < 0 || aIndex >= m_List.Count)
                    m_List.Add(value);
                else
                    m_List[aIndex] = value;
            }
        }

        /// <summary>
        /// Keys carry no meaning for an array: reads give a lazy creator, writes append.
        /// </summary>
        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                if (value == null)
                    value = new JSONNull();
                m_List.Add(value);
            }
        }

        public override int Count
        {
            get { return m_List.Count; }
        }

        /// <summary>
        /// aKey is ignored; the item is appended.
        /// </summary>
        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();
            m_List.Add(aItem);
        }

        /// <summary>
        /// Returns null, not an exception, for an index outside the list.
        /// </summary>
        public override JSONNode Remove(int aIndex)
        {
            if (aIndex < 0 || aIndex >= m_List.Count)
                return null;
            JSONNode tmp = m_List[aIndex];
            m_List.RemoveAt(aIndex);
            return tmp;
        }

        /// <summary>
        /// Returns aNode whether or not it was in the list.
        /// </summary>
        public override JSONNode Remove(JSONNode aNode)
        {
            m_List.Remove(aNode);
            return aNode;
        }

        public override IEnumerable<JSONNode> Children
        {
            get
            {
                foreach (JSONNode N in m_List)
                    yield return N;
            }
        }

        public IEnumerator GetEnumerator()
        {
            foreach (JSONNode N in m_List)
                yield return N;
        }

        public override string ToString()
        {
            string txt = "[ ";
            foreach (JSONNode N in m_List)
            {
                // Past the opening "[ " only once an item is written, so commas fall between
                // items: [ 1, 2 ].
                if (txt.Length > 2)
                    txt += ", ";
                txt += N.ToString();
            }
            return txt + " ]";
        }
        internal override string ToString(string aIndent, string aPrefix)
        {
            string txt = "[ ";
            foreach (JSONNode N in m_List)
            {
                // The threshold is 3 because each item adds a newline, so only the first item goes
                // without a comma.
                if (txt.Length > 3)
                    txt += ", ";
                txt += "\n" + aPrefix + aIndent + "" +
                    N.ToString(aIndent, aPrefix + aIndent);
            }
            txt += "\n" + aPrefix + "]";
            return txt;
        }
        public override void Serialize(System.IO.BinaryWriter aWriter)
        {
            // The tag byte, then the count as a 4-byte integer from BinaryWriter, then each child
            // recursively; a reader must consume them in this order.
            aWriter.Write((byte)JSONNodeType.Array);
            aWriter.Write(m_List.Count);
            for (int i = 0; i < m_List.Count; i++)
            {
                m_List[i].Serialize(aWriter);
            }
        }
    }
}
