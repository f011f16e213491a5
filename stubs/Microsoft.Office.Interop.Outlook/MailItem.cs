/*
 * Stand-in for the Outlook interop assembly (Outlook is the host and is not here): a mail item
 * with its attachments, recipients and property accessor. Send and Display write the message as a
 * MIME .eml file (headers, body, attachments in base64 with their content ids) into the outbox
 * folder (see Application.cs), with an X-Outlook-Action header telling which of the two ran.
 * SaveAs olHTML writes the item as Outlook does (see SavedHtml in Items.cs).
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

namespace Microsoft.Office.Interop.Outlook
{
    public class MailItem
    {
        private readonly Inspector inspector = new Inspector();

        public string Subject { get; set; }
        public OlBodyFormat BodyFormat { get; set; } = OlBodyFormat.olFormatHTML;
        public string HTMLBody { get; set; }
        public string Body { get; set; }
        public Attachments Attachments { get; } = new Attachments();
        public Recipients Recipients { get; } = new Recipients();
        public Inspector GetInspector { get { return inspector; } }
        public AddressEntry Sender { get; set; }
        /// <summary>"SMTP" for an internet address, "EX" for an Exchange one.</summary>
        public string SenderEmailType { get; set; } = "SMTP";
        public string SenderEmailAddress { get; set; }
        public string SenderName { get; set; }

        public void SaveAs(string Path, object Type)
        {
            SavedHtml.Write(Path, Type, Subject, SenderName, Recipients, BodyFormat == OlBodyFormat.olFormatHTML ? HTMLBody : null, Body);
        }

        public void Send()
        {
            Write("Send");
        }

        public void Display(object Modal)
        {
            Write("Display");
        }

        private void Write(string action)
        {
            string boundary = "----=_Part_" + Guid.NewGuid().ToString("N");
            var text = new StringBuilder();
            text.Append("X-Outlook-Action: ").Append(action).Append("\r\n");
            text.Append("Subject: ").Append(Subject).Append("\r\n");
            AppendRecipients(text, "To", OlMailRecipientType.olTo);
            AppendRecipients(text, "Cc", OlMailRecipientType.olCC);
            AppendRecipients(text, "Bcc", OlMailRecipientType.olBCC);
            text.Append("MIME-Version: 1.0\r\n");
            text.Append("Content-Type: multipart/mixed; boundary=\"").Append(boundary).Append("\"\r\n\r\n");

            bool html = BodyFormat == OlBodyFormat.olFormatHTML;
            text.Append("--").Append(boundary).Append("\r\n");
            text.Append("Content-Type: ").Append(html ? "text/html" : "text/plain").Append("; charset=utf-8\r\n");
            text.Append("Content-Transfer-Encoding: 8bit\r\n\r\n");
            text.Append(html ? HTMLBody : Body).Append("\r\n");

            foreach (Attachment attachment in Attachments.Items)
            {
                string contentId = attachment.PropertyAccessor.GetProperty(PropertyAccessor.ContentIdTag) as string;
                text.Append("--").Append(boundary).Append("\r\n");
                text.Append("Content-Type: application/octet-stream; name=\"").Append(attachment.DisplayName).Append("\"\r\n");
                text.Append("Content-Disposition: ").Append(contentId == null ? "attachment" : "inline")
                    .Append("; filename=\"").Append(attachment.DisplayName).Append("\"\r\n");
                if (contentId != null)
                    text.Append("Content-ID: <").Append(contentId).Append(">\r\n");
                text.Append("Content-Transfer-Encoding: base64\r\n\r\n");
                text.Append(Convert.ToBase64String(attachment.Content, Base64FormattingOptions.InsertLineBreaks)).Append("\r\n");
            }
            text.Append("--").Append(boundary).Append("--\r\n");

            string folder = Outbox.Folder;
            int number = Directory.GetFiles(folder, "mail*.eml").Length + 1;
            while (File.Exists(Path.Combine(folder, "mail" + number + ".eml")))
                number++;
            File.WriteAllText(Path.Combine(folder, "mail" + number + ".eml"), text.ToString(), new UTF8Encoding(false));
        }

        private void AppendRecipients(StringBuilder text, string header, OlMailRecipientType type)
        {
            var names = Recipients.Items.Where(r => r.Type == (int)type).Select(r => r.Name).ToList();
            if (names.Count > 0)
                text.Append(header).Append(": ").Append(string.Join(", ", names)).Append("\r\n");
        }
    }

    public class Attachments : IEnumerable
    {
        internal readonly List<Attachment> Items = new List<Attachment>();

        public int Count { get { return Items.Count; } }
        /// <summary>One-based, as in Outlook.</summary>
        public Attachment this[object Index] { get { return Items[(int)Index - 1]; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        /// <summary>
        /// Attaches a file by value: its bytes are read now, so a missing file fails here.
        /// </summary>
        public Attachment Add(object Source, object Type, object Position, object DisplayName)
        {
            string path = (string)Source;
            string name = DisplayName as string;
            var attachment = new Attachment
            {
                DisplayName = string.IsNullOrEmpty(name) ? Path.GetFileName(path) : name,
                Content = File.ReadAllBytes(path),
            };
            Items.Add(attachment);
            return attachment;
        }
    }

    public class Attachment
    {
        public string DisplayName { get; set; }
        public string FileName { get { return DisplayName; } }
        internal byte[] Content;
        public PropertyAccessor PropertyAccessor { get; } = new PropertyAccessor();

        public void SaveAsFile(string Path)
        {
            File.WriteAllBytes(Path, Content);
        }
    }

    public class PropertyAccessor
    {
        /// <summary>The MAPI property that holds an attachment's content id.</summary>
        internal const string ContentIdTag = "http://schemas.microsoft.com/mapi/proptag/0x3712001F";

        private readonly Dictionary<string, object> properties = new Dictionary<string, object>();

        public void SetProperty(string SchemaName, object Value)
        {
            properties[SchemaName] = Value;
        }

        public object GetProperty(string SchemaName)
        {
            object value;
            return properties.TryGetValue(SchemaName, out value) ? value : null;
        }
    }

    public class Recipients : IEnumerable
    {
        internal readonly List<Recipient> Items = new List<Recipient>();

        public int Count { get { return Items.Count; } }
        public IEnumerator GetEnumerator() { return Items.GetEnumerator(); }

        public Recipient Add(string Name)
        {
            var recipient = new Recipient { Name = Name };
            Items.Add(recipient);
            return recipient;
        }
    }

    public class Recipient
    {
        public string Name { get; internal set; }
        private string address;

        /// <summary>The resolved address; a name that holds an e-mail address gives it.</summary>
        public string Address
        {
            get { return address ?? (Resolve() ? Name : null); }
            set { address = value; }
        }
        public int Type { get; set; } = (int)OlMailRecipientType.olTo;
        /// <summary>
        /// There is no address book here: a name that holds an e-mail address resolves.
        /// </summary>
        public bool Resolve()
        {
            return Name != null && Name.Contains("@");
        }
    }

    /// <summary>The window of a displayed item; there is no screen here, so activating it does nothing.</summary>
    public class Inspector
    {
        public void Activate()
        {
        }
    }
}
