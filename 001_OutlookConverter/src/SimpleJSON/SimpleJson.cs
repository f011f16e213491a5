/*
 * Represents a JSON object as a string-keyed dictionary of JSONNode children, with indexers, add
 * and remove operations, text output and binary serialization. A missing key reads as a lazy
 * creator rather than null, and null values are stored as JSONNull. JSON.Parse is a thin entry
 * point that hands text to JSONNode.Parse; sendEmail uses it to read its settings.
 */
using System;
using System.IO;
using System.Linq;
using System.Collections;
using System.Collections.Generic;

using SimpleJSON;

namespace SimpleJSON
{
    public class JSONObject : JSONNode, IEnumerable
    {
        /// <summary>
        /// Positional access below follows this dictionary's enumeration order.
        /// </summary>
        private Dictionary<string,JSONNode> m_Dict = new Dictionary<string, JSONNode>();
		#region common interface

		public override JSONNodeType Tag { get { return JSONNodeType.Object; } }
        public override bool IsObject    { get { return true; } }

        public override JSONNode this[string aKey] { 
            get {
                // A missing key yields a JSONLazyCreator holding this object and the key, never
                // null.
                if (m_Dict.ContainsKey(aKey))
                    return m_Dict[aKey];
                else
                    return new JSONLazyCreator(this, aKey);
            }
            set {
                // Null is stored as JSONNull, and an existing key is overwritten rather than
                // rejected.
                if (value == null)
                    value = new JSONNull();
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = value;
                else
                    m_Dict.Add(aKey, value);
            }
        }

        public override JSONNode this[int aIndex] 
        { 
            get 
            {
                // An out-of-range read returns null and an out-of-range write is ignored. Each
                // access walks the dictionary with ElementAt, so it is linear in Count.
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return null;
                return m_Dict.ElementAt(aIndex).Value;
            }
            set 
            {
                if (value == null)
                    value = new JSONNull();
                if (aIndex < 0 || aIndex >= m_Dict.Count)
                    return;
                string key = m_Dict.ElementAt(aIndex).Key;
                m_Dict[key] = value;
            }
        }

        public override int Count 
        {
            get { return m_Dict.Count; }
        } 

        public override void Add(string aKey, JSONNode aItem)
        {
            if (aItem == null)
                aItem = new JSONNull();

            // A null or empty key stores the item under a fresh GUID string, so such items never
            // replace one another and are reachable only by position or through Children.
            if (!string.IsNullOrEmpty(aKey))
            {
                if (m_Dict.ContainsKey(aKey))
                    m_Dict[aKey] = aItem;
                else
                    m_Dict.Add(aKey, aItem);
            }
            else
                m_Dict.Add(Guid.NewGuid().ToString(), aItem);
        }

        public override JSONNode Remove(string aKey) 
        {
            if (!m_Dict.ContainsKey(aKey))
                return null;
            JSONNode tmp = m_Dict[aKey];
            m_Dict.Remove(aKey);
            return tmp;
        }
		
        public override JSONNode Remove(int aIndex) 
        {
            if (aIndex < 0 || aIndex >= m_Dict.Count)
                return null;
            var item = m_Dict.ElementAt(aIndex);
            m_Dict.Remove(item.Key);
            return item.Value;
        }

        public override JSONNode Remove(JSONNode aNode) 
        {
            try
            {
                // First throws when no member matches, and the catch turns that into null; only
                // the first matching entry is removed.
                var item = m_Dict.Where(k => k.Value == aNode).First();
                m_Dict.Remove(item.Key);
                return aNode;
            }
            catch
            {
                return null;
            }
        }
		
        public override IEnumerable<JSONNode> Children
        {
            get {
                foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                    yield return N.Value;
            }
        }

        /// <summary>
        /// Unlike Children, this yields KeyValuePair entries, so keys are available to the caller.
        /// </summary>
        public IEnumerator GetEnumerator() 
        {
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
                yield return N;
        }


        #endregion common interface

        public override string ToString()
        {
            string tmp = "{";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // "{" alone has length 1 and exceeds 2 once a member is written, so a separator
                // precedes every member but the first, giving {"a":1, "b":2}.
                if (tmp.Length > 2)
                    tmp += ", ";
                tmp += "\"" + JSONNode.Escape(N.Key) + "\":" + N.Value.ToString();
            }
            tmp += "}";
            return tmp;
        }

        internal override string ToString(string aIndent, string aPrefix)
        {
            string tmp = "{ ";
            foreach (KeyValuePair<string, JSONNode> N in m_Dict)
            {
                // Same rule with "{ " of length 2 and a threshold of 3. Each member goes on its
                // own line, and children are indented one step further.
                if (tmp.Length > 3)
                    tmp += ", ";
                tmp += "\n" + aPrefix + aIndent + "\"" + JSONNode.Escape(N.Key) + "\" : ";
                tmp += N.Value.ToString(aIndent, aPrefix + aIndent);
            }
            tmp += "\n" + aPrefix + "}";
            return tmp;
        }

        public override void Serialize (System.IO.BinaryWriter aWriter)
        {
            // Layout: tag byte, Int32 member count, then for each member its key as a BinaryWriter
            // string followed by its value serialized recursively.
            aWriter.Write((byte)JSONBinaryTag.Object);
            aWriter.Write(m_Dict.Count);
            foreach (string K in m_Dict.Keys)
            {
                aWriter.Write(K);
                m_Dict[K].Serialize(aWriter);
            }
        }

    }
    public static class JSON
    {
        public static JSONNode Parse(string aJSON)
        {
            return JSONNode.Parse(aJSON);
        }
    }
}
