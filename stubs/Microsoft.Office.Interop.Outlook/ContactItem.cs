/*
 * Stand-in for the Outlook interop assembly (Outlook is the host and is not here): a contact read
 * from a vCard file (what NameSpace.OpenSharedItem opens here) and saved as RTF, one line per
 * field, as Outlook's SaveAs olRTF does.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;

namespace Microsoft.Office.Interop.Outlook
{
    public class ContactItem
    {
        private readonly List<KeyValuePair<string, string>> fields = new List<KeyValuePair<string, string>>();

        /// <summary>
        /// Reads a vCard (BEGIN:VCARD ... END:VCARD). Text that is not one throws, as Outlook
        /// does for a file it cannot open.
        /// </summary>
        internal static ContactItem FromVCard(string text)
        {
            string[] lines = Regex.Replace(text, @"\r?\n[ \t]", "").Split(new[] { "\r\n", "\n" }, StringSplitOptions.RemoveEmptyEntries);
            if (lines.Length < 2 || !lines[0].Trim().Equals("BEGIN:VCARD", StringComparison.OrdinalIgnoreCase)
                || !lines.Last().Trim().Equals("END:VCARD", StringComparison.OrdinalIgnoreCase))
                throw new COMException("The file is not a contact that can be opened.");

            var contact = new ContactItem();
            string structuredName = null;
            foreach (string line in lines)
            {
                int colon = line.IndexOf(':');
                if (colon <= 0)
                    continue;
                string[] nameAndParameters = line.Substring(0, colon).ToUpperInvariant().Split(';');
                string name = nameAndParameters[0].Substring(nameAndParameters[0].IndexOf('.') + 1);
                string parameters = string.Join(",", nameAndParameters.Skip(1));
                string[] parts = Regex.Split(line.Substring(colon + 1), @"(?<!\\);").Select(Unescape).ToArray();
                string joined = string.Join(", ", parts.Where(p => p.Length > 0));

                switch (name)
                {
                    case "FN": contact.Add("Full Name", joined); break;
                    case "N": structuredName = string.Join(" ", parts.Skip(1).Take(1).Concat(parts.Take(1)).Where(p => p.Length > 0)); break;
                    case "ORG": contact.Add("Company", joined); break;
                    case "TITLE": contact.Add("Job Title", joined); break;
                    case "EMAIL": contact.Add("E-mail", joined); break;
                    case "TEL": contact.Add(Kind(parameters) + "Phone", joined); break;
                    case "ADR": contact.Add(Kind(parameters) + "Address", joined); break;
                    case "URL": contact.Add("Web Page", joined); break;
                    case "NOTE": contact.Add("Notes", joined); break;
                }
            }
            if (!contact.fields.Any(f => f.Key == "Full Name") && !string.IsNullOrEmpty(structuredName))
                contact.fields.Insert(0, new KeyValuePair<string, string>("Full Name", structuredName));
            return contact;
        }

        public void SaveAs(string Path, object Type)
        {
            if (!(Type is OlSaveAsType) || (OlSaveAsType)Type != OlSaveAsType.olRTF)
                throw new NotImplementedException("The Outlook stand-in saves contacts as RTF only.");
            var rtf = new StringBuilder(@"{\rtf1\ansi\deff0{\fonttbl{\f0\fswiss Arial;}}\f0\fs20" + "\r\n");
            foreach (var field in fields)
                rtf.Append(@"{\b ").Append(EscapeRtf(field.Key)).Append(@":}\tab ").Append(EscapeRtf(field.Value)).Append("\\par\r\n");
            rtf.Append("}\r\n");
            File.WriteAllText(System.IO.Path.GetFullPath(Path), rtf.ToString(), Encoding.ASCII);
        }

        private void Add(string label, string value)
        {
            if (value.Length > 0)
                fields.Add(new KeyValuePair<string, string>(label, value));
        }

        private static string Kind(string parameters)
        {
            if (parameters.Contains("CELL")) return "Mobile ";
            if (parameters.Contains("FAX")) return "Fax ";
            if (parameters.Contains("WORK")) return "Business ";
            if (parameters.Contains("HOME")) return "Home ";
            return "";
        }

        private static string Unescape(string value)
        {
            return Regex.Replace(value, @"\\(.)", m => m.Groups[1].Value == "n" || m.Groups[1].Value == "N" ? "\n" : m.Groups[1].Value);
        }

        private static string EscapeRtf(string text)
        {
            var result = new StringBuilder();
            foreach (char c in text)
            {
                if (c == '\\' || c == '{' || c == '}')
                    result.Append('\\').Append(c);
                else if (c == '\n')
                    result.Append(@"\line ");
                else if (c > 127)
                    result.Append(@"\u").Append((short)c).Append('?');
                else if (c >= ' ')
                    result.Append(c);
            }
            return result.ToString();
        }
    }
}
