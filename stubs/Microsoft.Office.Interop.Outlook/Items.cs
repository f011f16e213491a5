/*
 * Stand-in for the Outlook interop assembly (Outlook is the host and is not here): the meeting
 * request and calendar items, address entries, and SaveAs olHTML as Outlook writes it: a charset
 * declaration, the From/To/Cc/Subject header lines with each value in its own span, then the body
 * (the HTML body's content, or the plain body as paragraphs). Embedded images are not written.
 */
using System;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public class AddressEntry
    {
        public string Name { get; set; }
        public string Address { get; set; }
        /// <summary>"SMTP" for an internet address, "EX" for an Exchange one.</summary>
        public string Type { get; set; } = "SMTP";
    }

    public class MeetingItem
    {
        public string Subject { get; set; }
        public Recipients Recipients { get; } = new Recipients();
        public string SenderEmailType { get; set; } = "SMTP";
        public string SenderEmailAddress { get; set; }
        public string SenderName { get; set; }
        public Attachments Attachments { get; } = new Attachments();
        public string Body { get; set; }

        public void SaveAs(string Path, object Type)
        {
            SavedHtml.Write(Path, Type, Subject, SenderName, Recipients, null, Body);
        }
    }

    public class AppointmentItem
    {
        public string Subject { get; set; }
        public Recipients Recipients { get; } = new Recipients();
        public Attachments Attachments { get; } = new Attachments();
        public string Body { get; set; }
        /// <summary>The organizer that GetOrganizer returns (set by the host; none by default).</summary>
        public AddressEntry OrganizerEntry { get; set; }

        public AddressEntry GetOrganizer()
        {
            return OrganizerEntry;
        }

        public void SaveAs(string Path, object Type)
        {
            SavedHtml.Write(Path, Type, Subject, OrganizerEntry?.Name, Recipients, null, Body);
        }
    }

    internal static class SavedHtml
    {
        public static void Write(string Path, object Type, string Subject, string From, Recipients Recipients, string HtmlBody, string PlainBody)
        {
            if (!(Type is OlSaveAsType) || (OlSaveAsType)Type != OlSaveAsType.olHTML)
                throw new NotImplementedException("The Outlook stand-in saves items as HTML only.");

            var html = new StringBuilder();
            html.Append("<html>\r\n<head>\r\n<meta http-equiv=Content-Type content=\"text/html; charset=utf-8\">\r\n</head>\r\n");
            html.Append("<body lang=EN-US>\r\n<div class=WordSection1>\r\n");
            Header(html, "From", From);
            Header(html, "To", Names(Recipients, OlMailRecipientType.olTo));
            Header(html, "Cc", Names(Recipients, OlMailRecipientType.olCC));
            Header(html, "Subject", Subject);
            html.Append("<p class=MsoNormal>&nbsp;</p>\r\n");
            if (HtmlBody != null)
            {
                Match body = Regex.Match(HtmlBody, @"<body[^>]*>(.*)</body>", RegexOptions.IgnoreCase | RegexOptions.Singleline);
                html.Append(body.Success ? body.Groups[1].Value : HtmlBody);
            }
            else
            {
                foreach (string line in (PlainBody ?? "").Replace("\r\n", "\n").Split('\n'))
                    html.Append("<p class=MsoNormal>").Append(line.Length > 0 ? WebUtility.HtmlEncode(line) : "&nbsp;").Append("</p>\r\n");
            }
            html.Append("\r\n</div>\r\n</body>\r\n</html>\r\n");
            File.WriteAllText(System.IO.Path.GetFullPath(Path), html.ToString(), new UTF8Encoding(false));
        }

        private static void Header(StringBuilder html, string Label, string Value)
        {
            if (string.IsNullOrEmpty(Value))
                return;
            html.Append("<p class=MsoNormal><b>").Append(Label).Append(":</b> <span>").Append(WebUtility.HtmlEncode(Value)).Append("</span></p>\r\n");
        }

        private static string Names(Recipients Recipients, OlMailRecipientType Type)
        {
            return string.Join("; ", Recipients.Items.Where(r => r.Type == (int)Type).Select(r => r.Name));
        }
    }
}
