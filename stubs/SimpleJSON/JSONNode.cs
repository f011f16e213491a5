/*
 * Completes the outside SimpleJSON library, of which this repository holds only JSONObject/JSON
 * (001), JSONArray (004) and JSONNodeType (009); NuGet does not serve it. JSONNode is the common
 * base: kind tests, indexers, add/remove, the As* readings, the implicit conversions, null-like
 * equality, text output and the text parser. Written from what the callers use.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Text;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        #region common interface

        public abstract JSONNodeType Tag { get; }

        public virtual bool IsObject { get { return false; } }
        public virtual bool IsArray { get { return false; } }
        public virtual bool IsString { get { return false; } }
        public virtual bool IsNumber { get { return false; } }
        public virtual bool IsBoolean { get { return false; } }

        public virtual JSONNode this[int aIndex] { get { return null; } set { } }
        public virtual JSONNode this[string aKey] { get { return null; } set { } }

        public virtual string Value { get { return ""; } set { } }
        public virtual int Count { get { return 0; } }

        public virtual void Add(string aKey, JSONNode aItem) { }
        public virtual void Add(JSONNode aItem) { Add("", aItem); }

        public virtual JSONNode Remove(string aKey) { return null; }
        public virtual JSONNode Remove(int aIndex) { return null; }
        public virtual JSONNode Remove(JSONNode aNode) { return aNode; }

        public virtual IEnumerable<JSONNode> Children { get { yield break; } }

        #endregion common interface

        #region typed access

        public virtual double AsDouble
        {
            get
            {
                double v;
                return double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out v) ? v : 0.0;
            }
            set { Value = value.ToString("R", CultureInfo.InvariantCulture); }
        }

        public virtual int AsInt { get { return (int)AsDouble; } set { AsDouble = value; } }
        public virtual float AsFloat { get { return (float)AsDouble; } set { AsDouble = value; } }
        public virtual long AsLong { get { return (long)AsDouble; } set { AsDouble = value; } }

        public virtual bool AsBool
        {
            get
            {
                bool v;
                return bool.TryParse(Value, out v) ? v : !string.IsNullOrEmpty(Value);
            }
            set { Value = value ? "true" : "false"; }
        }

        public virtual JSONObject AsObject { get { return this as JSONObject; } }
        public virtual JSONArray AsArray { get { return this as JSONArray; } }

        #endregion typed access

        #region conversions

        public static implicit operator JSONNode(string s) { return s == null ? (JSONNode)new JSONNull() : new JSONString(s); }
        public static implicit operator string(JSONNode d) { return d == null ? null : d.Value; }
        public static implicit operator JSONNode(double n) { return new JSONNumber(n); }
        public static implicit operator double(JSONNode d) { return d == null ? 0 : d.AsDouble; }
        public static implicit operator JSONNode(float n) { return new JSONNumber(n); }
        public static implicit operator float(JSONNode d) { return d == null ? 0 : d.AsFloat; }
        public static implicit operator JSONNode(int n) { return new JSONNumber(n); }
        public static implicit operator int(JSONNode d) { return d == null ? 0 : d.AsInt; }
        public static implicit operator JSONNode(long n) { return new JSONNumber(n); }
        public static implicit operator long(JSONNode d) { return d == null ? 0 : d.AsLong; }
        public static implicit operator JSONNode(bool b) { return new JSONBool(b); }
        public static implicit operator bool(JSONNode d) { return d == null ? false : d.AsBool; }

        // A JSON null and a lazy creator (a key or index that is not there) both compare equal
        // to null, so "node[key] != null" asks whether the value exists.
        public static bool operator ==(JSONNode a, object b)
        {
            if (ReferenceEquals(a, b))
                return true;
            bool aIsNull = ReferenceEquals(a, null) || a is JSONNull || a is JSONLazyCreator;
            bool bIsNull = ReferenceEquals(b, null) || b is JSONNull || b is JSONLazyCreator;
            if (aIsNull && bIsNull)
                return true;
            return !aIsNull && a.Equals(b);
        }

        public static bool operator !=(JSONNode a, object b)
        {
            return !(a == b);
        }

        public override bool Equals(object obj)
        {
            return ReferenceEquals(this, obj);
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        #endregion conversions

        #region text

        public override string ToString()
        {
            return "JSONNode";
        }

        public virtual string ToString(string aIndent)
        {
            return ToString(aIndent, "");
        }

        public virtual string ToString(int aIndent)
        {
            return ToString(new string(' ', aIndent), "");
        }

        internal virtual string ToString(string aIndent, string aPrefix)
        {
            return ToString();
        }

        public virtual void Serialize(BinaryWriter aWriter)
        {
        }

        public static string Escape(string aText)
        {
            if (aText == null)
                return "";
            var result = new StringBuilder(aText.Length);
            foreach (char c in aText)
            {
                switch (c)
                {
                    case '\\': result.Append("\\\\"); break;
                    case '\"': result.Append("\\\""); break;
                    case '\n': result.Append("\\n"); break;
                    case '\r': result.Append("\\r"); break;
                    case '\t': result.Append("\\t"); break;
                    case '\b': result.Append("\\b"); break;
                    case '\f': result.Append("\\f"); break;
                    default:
                        if (c < ' ')
                            result.Append("\\u").Append(((int)c).ToString("x4"));
                        else
                            result.Append(c);
                        break;
                }
            }
            return result.ToString();
        }

        #endregion text

        #region parser

        /// <summary>
        /// Reads one JSON value (object, array, string, number, true, false or null) and throws a
        /// FormatException on text that is not one.
        /// </summary>
        public static JSONNode Parse(string aJSON)
        {
            if (aJSON == null)
                throw new ArgumentNullException(nameof(aJSON));
            int pos = 0;
            JSONNode result = ParseValue(aJSON, ref pos);
            SkipWhiteSpace(aJSON, ref pos);
            if (pos < aJSON.Length)
                throw Error(aJSON, pos, "unexpected text after the value");
            return result;
        }

        private static JSONNode ParseValue(string s, ref int pos)
        {
            SkipWhiteSpace(s, ref pos);
            if (pos >= s.Length)
                throw Error(s, pos, "a value is missing");
            char c = s[pos];
            if (c == '{')
                return ParseObject(s, ref pos);
            if (c == '[')
                return ParseArray(s, ref pos);
            if (c == '"')
                return new JSONString(ParseString(s, ref pos));

            int start = pos;
            while (pos < s.Length && ",:[]{}\"".IndexOf(s[pos]) < 0 && !char.IsWhiteSpace(s[pos]))
                pos++;
            string token = s.Substring(start, pos - start);
            double number;
            if (token == "true")
                return new JSONBool(true);
            if (token == "false")
                return new JSONBool(false);
            if (token == "null")
                return new JSONNull();
            if (token.Length > 0 && double.TryParse(token, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                return new JSONNumber(number);
            throw Error(s, start, "unknown value '" + token + "'");
        }

        private static JSONObject ParseObject(string s, ref int pos)
        {
            var result = new JSONObject();
            pos++;
            SkipWhiteSpace(s, ref pos);
            if (pos < s.Length && s[pos] == '}')
            {
                pos++;
                return result;
            }
            while (true)
            {
                SkipWhiteSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != '"')
                    throw Error(s, pos, "a quoted key is expected");
                string key = ParseString(s, ref pos);
                SkipWhiteSpace(s, ref pos);
                if (pos >= s.Length || s[pos] != ':')
                    throw Error(s, pos, "':' is expected");
                pos++;
                result.Add(key, ParseValue(s, ref pos));
                SkipWhiteSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (pos < s.Length && s[pos] == '}')
                {
                    pos++;
                    return result;
                }
                throw Error(s, pos, "',' or '}' is expected");
            }
        }

        private static JSONArray ParseArray(string s, ref int pos)
        {
            var result = new JSONArray();
            pos++;
            SkipWhiteSpace(s, ref pos);
            if (pos < s.Length && s[pos] == ']')
            {
                pos++;
                return result;
            }
            while (true)
            {
                result.Add(ParseValue(s, ref pos));
                SkipWhiteSpace(s, ref pos);
                if (pos < s.Length && s[pos] == ',')
                {
                    pos++;
                    continue;
                }
                if (pos < s.Length && s[pos] == ']')
                {
                    pos++;
                    return result;
                }
                throw Error(s, pos, "',' or ']' is expected");
            }
        }

        private static string ParseString(string s, ref int pos)
        {
            var result = new StringBuilder();
            pos++;
            while (pos < s.Length)
            {
                char c = s[pos++];
                if (c == '"')
                    return result.ToString();
                if (c != '\\')
                {
                    result.Append(c);
                    continue;
                }
                if (pos >= s.Length)
                    break;
                char e = s[pos++];
                switch (e)
                {
                    case 'n': result.Append('\n'); break;
                    case 'r': result.Append('\r'); break;
                    case 't': result.Append('\t'); break;
                    case 'b': result.Append('\b'); break;
                    case 'f': result.Append('\f'); break;
                    case 'u':
                        int code;
                        if (pos + 4 > s.Length || !int.TryParse(s.Substring(pos, 4), NumberStyles.AllowHexSpecifier, CultureInfo.InvariantCulture, out code))
                            throw Error(s, pos, "a \\u escape needs four hex digits");
                        result.Append((char)code);
                        pos += 4;
                        break;
                    default: result.Append(e); break;
                }
            }
            throw Error(s, pos, "a string is not closed");
        }

        private static void SkipWhiteSpace(string s, ref int pos)
        {
            while (pos < s.Length && char.IsWhiteSpace(s[pos]))
                pos++;
        }

        private static FormatException Error(string s, int pos, string message)
        {
            return new FormatException("JSON parse error at " + pos + ": " + message);
        }

        #endregion parser
    }
}
