/*
 * A file sent with a print request: its name and its bytes (base64 in the request's "name" and
 * "content" keys).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace App.PrintService
{
	class Attachment
	{
		public string Name { get; private set; }
		public byte[] Content { get; private set; }

		public static List<Attachment> FromRecords(JsonRecordList records)
		{
			return records.Select(record => new Attachment
			{
				Name = record.GetValue("name").AsString(),
				Content = Convert.FromBase64String(record.GetValue("content").AsString())
			}).ToList();
		}

		// joined as the header joins them
		public static string JoinNames(List<Attachment> attachments)
		{
			return string.Join(Resources.StringTable.GetText88(), attachments.Select(attachment => attachment.Name));
		}
	}
}
