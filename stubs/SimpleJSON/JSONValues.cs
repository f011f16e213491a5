/*
 * Completes the outside SimpleJSON library (see JSONNode.cs): the leaf nodes JSONString,
 * JSONNumber, JSONBool and JSONNull, the JSONLazyCreator that a missing key or index reads as
 * (it attaches itself to its parent once something is written through it), and JSONBinaryTag.
 */
using System.Globalization;
using System.IO;

namespace SimpleJSON
{
    /// <summary>
    /// The tag byte that JSONObject.Serialize writes; the other nodes write their JSONNodeType,
    /// which gives an object the same number.
    /// </summary>
    public enum JSONBinaryTag
    {
        Object = JSONNodeType.Object,
    }

    public class JSONString : JSONNode
    {
        private string m_Data;

        public JSONString(string aData) { m_Data = aData; }

        public override JSONNodeType Tag { get { return JSONNodeType.String; } }
        public override bool IsString { get { return true; } }
        public override string Value { get { return m_Data; } set { m_Data = value; } }

        public override string ToString() { return "\"" + Escape(m_Data) + "\""; }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)Tag);
            aWriter.Write(m_Data ?? "");
        }
    }

    public class JSONNumber : JSONNode
    {
        private double m_Data;

        public JSONNumber(double aData) { m_Data = aData; }

        public override JSONNodeType Tag { get { return JSONNodeType.Number; } }
        public override bool IsNumber { get { return true; } }

        public override string Value
        {
            get { return m_Data.ToString("R", CultureInfo.InvariantCulture); }
            set
            {
                double v;
                if (double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out v))
                    m_Data = v;
            }
        }

        public override double AsDouble { get { return m_Data; } set { m_Data = value; } }

        public override string ToString() { return Value; }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)Tag);
            aWriter.Write(m_Data);
        }
    }

    public class JSONBool : JSONNode
    {
        private bool m_Data;

        public JSONBool(bool aData) { m_Data = aData; }

        public override JSONNodeType Tag { get { return JSONNodeType.Boolean; } }
        public override bool IsBoolean { get { return true; } }

        public override string Value
        {
            get { return m_Data ? "true" : "false"; }
            set
            {
                bool v;
                if (bool.TryParse(value, out v))
                    m_Data = v;
            }
        }

        public override bool AsBool { get { return m_Data; } set { m_Data = value; } }

        public override string ToString() { return Value; }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)Tag);
            aWriter.Write(m_Data);
        }
    }

    public class JSONNull : JSONNode
    {
        public override JSONNodeType Tag { get { return JSONNodeType.NullValue; } }
        public override string Value { get { return "null"; } set { } }
        public override bool AsBool { get { return false; } set { } }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj) || obj is JSONNull;
        }

        public override int GetHashCode() { return 0; }

        public override string ToString() { return "null"; }

        public override void Serialize(BinaryWriter aWriter)
        {
            aWriter.Write((byte)Tag);
        }
    }

    public class JSONLazyCreator : JSONNode
    {
        private JSONNode m_Node;
        private readonly string m_Key;

        public JSONLazyCreator(JSONNode aNode) { m_Node = aNode; }
        public JSONLazyCreator(JSONNode aNode, string aKey) { m_Node = aNode; m_Key = aKey; }

        public override JSONNodeType Tag { get { return JSONNodeType.None; } }

        // The first write puts the new value into the parent, under the key or appended.
        private void Set(JSONNode aVal)
        {
            if (m_Node == null)
                return;
            if (m_Key == null)
                m_Node.Add(aVal);
            else
                m_Node.Add(m_Key, aVal);
            m_Node = null;
        }

        public override JSONNode this[int aIndex]
        {
            get { return new JSONLazyCreator(this); }
            set
            {
                var tmp = new JSONArray();
                tmp.Add(value);
                Set(tmp);
            }
        }

        public override JSONNode this[string aKey]
        {
            get { return new JSONLazyCreator(this, aKey); }
            set
            {
                var tmp = new JSONObject();
                tmp.Add(aKey, value);
                Set(tmp);
            }
        }

        public override void Add(JSONNode aItem)
        {
            var tmp = new JSONArray();
            tmp.Add(aItem);
            Set(tmp);
        }

        public override void Add(string aKey, JSONNode aItem)
        {
            var tmp = new JSONObject();
            tmp.Add(aKey, aItem);
            Set(tmp);
        }

        public override string Value { get { return ""; } set { Set(new JSONString(value)); } }
        public override double AsDouble { get { return 0.0; } set { Set(new JSONNumber(value)); } }
        public override bool AsBool { get { return false; } set { Set(new JSONBool(value)); } }

        public override bool Equals(object obj)
        {
            return obj == null || ReferenceEquals(this, obj);
        }

        public override int GetHashCode() { return 0; }

        public override string ToString() { return ""; }
    }
}
