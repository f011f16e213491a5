/*
 * JsonValue, JsonRecord and JsonRecordList: the JSON view that PrintRequest, FormField and
 * Attachment read. A thin layer over SimpleJSON, which does the parsing.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;

namespace App.PrintService
{
	class JsonValue
	{
		readonly JSONNode node;

		internal JsonValue(JSONNode node) { this.node = node; }

		public static JsonValue Parse(string text) => new JsonValue(JSON.Parse(text));

		public JsonRecord AsRecord() => new JsonRecord(node.AsObject);

		public JsonRecordList AsList() => new JsonRecordList(node.AsArray);

		public string AsString() => node.Value;

		public bool AsBool() => node.AsBool;

		public static explicit operator string(JsonValue value) => value.AsString();
	}

	class JsonRecord
	{
		readonly JSONNode node;

		internal JsonRecord(JSONNode node) { this.node = node; }

		public JsonValue GetValue(string key) => new JsonValue(node[key]);
	}

	class JsonRecordList : IEnumerable<JsonRecord>
	{
		readonly JSONNode node;

		internal JsonRecordList(JSONNode node) { this.node = node; }

		public IEnumerator<JsonRecord> GetEnumerator() => node.Children.Select(child => new JsonRecord(child)).GetEnumerator();

		IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
	}
}
