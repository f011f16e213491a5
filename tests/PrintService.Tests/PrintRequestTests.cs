using System;
using System.Text;
using App.PrintService;
using Resources;
using Xunit;

namespace PrintService.Tests
{
	public class PrintRequestTests
	{
		static string Field(string name, string value) =>
			"{\"" + StringTable.GetText89() + "\":\"" + name + "\",\"" + StringTable.GetText90() + "\":\"" + value + "\"}";

		internal static string Json(string content, string fileName, string attachments = "")
		{
			return "{" +
				"\"" + StringTable.GetText96() + "\":" + Field("Form", "Order") + "," +
				"\"" + StringTable.GetText97() + "\":[" + Field("Name", "Ann") + "," + Field("City", "Bonn") + "]," +
				"\"" + StringTable.GetText98() + "\":[]," +
				"\"" + StringTable.GetText99() + "\":[]," +
				"\"" + StringTable.GetText100() + "\":\"" + fileName + "\"," +
				"\"" + StringTable.GetText101() + "\":\"de-DE\"," +
				"\"" + StringTable.GetText102() + "\":\"2024-05-06T07:08:09\"," +
				"\"" + StringTable.GetText81() + "\":\"" + Convert.ToBase64String(Encoding.UTF8.GetBytes(content)) + "\"," +
				"\"" + StringTable.GetText103() + "\":[" + attachments + "]," +
				"\"" + StringTable.GetText104() + "\":true}";
		}

		static PrintRequest Request(string content, string fileName, string attachments = "") =>
			PrintRequest.FromRecord(JsonValue.Parse(Json(content, fileName, attachments)).AsRecord());

		[Fact]
		public void FromRecordReadsTheRequestAndInsertsTheHeader()
		{
			string attachment = "{\"name\":\"a.txt\",\"content\":\"" + Convert.ToBase64String(new byte[] { 1, 2 }) + "\"}";
			PrintRequest request = Request("<p>form</p>", "order", attachment);

			Assert.Equal("Order", request.Template.Value);
			Assert.Equal(2, request.Fields.Count);
			Assert.Equal("de-DE", request.Culture.Name);
			Assert.True(request.IsBatch);
			Assert.Equal(new byte[] { 1, 2 }, request.Attachments[0].Content);
			// no body tag: the header goes in front
			Assert.StartsWith(StringTable.GetText105() + "Template", request.Content);
			Assert.EndsWith("<p>form</p>", request.Content);
			Assert.Contains(request.Template.ToMarkup(), request.Content);
			Assert.Contains("a.txt", request.Content);

			// body tag: the header goes right after it
			string tag = StringTable.GetText115();
			PrintRequest tagged = Request("<html><" + tag + " x><p>form</p>", "order");
			Assert.StartsWith("<html><" + tag + " x>" + StringTable.GetText105(), tagged.Content);
			Assert.EndsWith(StringTable.GetText114() + "<p>form</p>", tagged.Content);
			Assert.DoesNotContain("Attachments", tagged.Content);
			// and after the text that may follow the tag
			string after = StringTable.GetText116();
			Assert.StartsWith("<" + tag + ">" + after + StringTable.GetText105(), Request("<" + tag + ">" + after + "<p>form</p>", "order").Content);
		}

		[Fact]
		public void OutputFileNameReplacesInvalidCharactersAndShortensLongNames()
		{
			Assert.Equal("a" + StringTable.GetText79() + "b" + StringTable.GetText95(), Request("x", "a/b").OutputFileName);
			string longName = new string('n', 40);
			Assert.Equal(new string('n', 32) + StringTable.GetText94() + StringTable.GetText95(), Request("x", longName).OutputFileName);
		}
	}
}
