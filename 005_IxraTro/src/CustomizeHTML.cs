/*
 * Rewrites a saved HTML mail file in place. FixHtml scans the raw text for a charset value and
 * loads the file with that encoding. It then edits the document in a fixed order: sender,
 * recipient, CC and BCC names, the meta charset, three-column table widths, an appended landscape
 * section break, and an optional caller callback. Finally it truncates the same stream and saves
 * the document as UTF-8 without a BOM. Name replacement walks the tree depth-first to the first
 * small span whose whitespace-collapsed text holds the wanted names. RemoveInvalidMsoLevelText is
 * not called here, but it has the Action<HtmlDocument> shape the callback takes.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using AddinRibbon.Utils;
using HtmlAgilityPack;

namespace IxraTro
{
    internal static class CustomizeHTML
    {
        /// <summary>
        /// Matches mso-level-text:"…:" where the quoted text has no colon or quote, together with a
        /// trailing semicolon when there is one. A declaration at the end of the string is matched
        /// without a semicolon.
        /// </summary>
        private static readonly Regex MsoLevelTextDeclaration = new Regex(
            @"mso-level-text:""(?:[^:""]*):""(;|$)",
            RegexOptions.IgnoreCase | RegexOptions.Compiled
        );

        /// <summary>
        /// Visits every node, including the root. Example: style
        /// mso-list:l0;mso-level-text:"x:";color:red becomes mso-list:l0;color:red. Example:
        /// color:red;mso-level-text:"x:" becomes color:red; after replacement and color:red after
        /// trimming.
        /// </summary>
        internal static void RemoveInvalidMsoLevelText(HtmlDocument Document)
        {
            if (Document?.DocumentNode == null) return;

            foreach (var element in Document.DocumentNode.DescendantsAndSelf())
            {
                var styleAttr = element.Attributes["style"];
                if (styleAttr != null)
                {
                    var cleanStyle = MsoLevelTextDeclaration.Replace(styleAttr.Value, "");
                    // Collapse repeated semicolons left from the replacement
                    cleanStyle = Regex.Replace(cleanStyle, @";(\s*;)+", ";");
                    cleanStyle = cleanStyle
                        .Trim()
                        .Trim(';')
                        .Trim();
                    
                    // A style left empty is removed entirely rather than kept as style="".
                    if (string.IsNullOrEmpty(cleanStyle))
                    {
                        element.Attributes.Remove(styleAttr);
                    }
                    else
                    {
                        styleAttr.Value = cleanStyle;
                    }
                }

                // Inside style elements only the declaration itself is removed; semicolons are not
                // collapsed there.
                if (string.Equals(element.Name, "style", StringComparison.OrdinalIgnoreCase) && 
                    !string.IsNullOrEmpty(element.InnerHtml))
                {
                    element.InnerHtml = MsoLevelTextDeclaration.Replace(element.InnerHtml, "");
                }
            }
        }

        /// <summary>
        /// Any exception is logged and swallowed. The caller gets no signal whether the file was
        /// rewritten.
        /// </summary>
        public static void FixHtml(string Path, MailAddress Sender, List<MailAddress> Recipients, Action<HtmlDocument> ApplyCustomProcessing = null)
        {
            try
            {
                // Extract encoding from HTML file
                string Encoding = null;
                // The file is first read as plain text only to find the charset value; it is
                // closed before the read-write stream opens.
                using (StreamReader reader = new StreamReader(Path))
                {
                    string line = reader.ReadLine();
                    while (line != null)
                    {
                        // The search is case-sensitive and stops at the first line holding
                        // charset=. Example: content="text/html; charset=iso-8859-1" yields
                        // iso-8859-1, the text between the 8-character marker and the next double
                        // quote.
                        if (line.Contains("charset="))
                        {
                            int encodingIndex = line.IndexOf("charset=") + 8;
                            line = line.Substring(encodingIndex).TrimStart('"');
                            int nextIndex = line.IndexOf("\"");
                            // With no closing quote on that line, the search gives up and Encoding
                            // stays null.
                            if (nextIndex < 0) break;
                            Encoding = line.Substring(0, nextIndex);
                            break;
                        }
                        line = reader.ReadLine();
                    }
                }

                // Load as HTML with correct encoding to prevent problems with characters that are outside the encoding
                using (FileStream fileStream = new FileStream(Path, System.IO.FileMode.Open, System.IO.FileAccess.ReadWrite, System.IO.FileShare.Read))
                {
                    var Document = new HtmlDocument();
                    // Without a detected charset the system default code page is used. An unknown
                    // charset name makes GetEncoding throw, which the outer catch logs.
                    System.Text.Encoding encoding = System.Text.Encoding.Default;
                    if (!string.IsNullOrWhiteSpace(Encoding))
                    {
                        QuickLogger.LogInfo("Resource is encoded with: " + Encoding);
                        encoding = System.Text.Encoding.GetEncoding(Encoding);
                    }
                    else
                    {
                        QuickLogger.LogWarning("Could not determine encoding of resource");
                    }
                    
                    Document.Load(fileStream, encoding);
                    HtmlNode Root = Document.DocumentNode;

                    // Replace Sender
                    QuickLogger.LogInfo("Replace sender address");
                    ReplaceSender(Document, Root, Sender);

                    // Replace Recipients
                    QuickLogger.LogInfo("Replace mail recipient(s)");
                    // Recipient, CC and BCC lists are each matched and replaced separately, every
                    // time searching again from the root. An empty group is skipped inside
                    // ReplaceRecipients.
                    ReplaceRecipients(Document, Root, Recipients.Where(M => M.Type == MailAddress.AddressType.Recipient));
                    
                    // Replace CC
                    QuickLogger.LogInfo("Replace cc recipient(s)");
                    ReplaceRecipients(Document, Root, Recipients.Where(M => M.Type == MailAddress.AddressType.CC));
                    
                    // Replace BCC
                    QuickLogger.LogInfo("Replace bcc recipient(s)");
                    ReplaceRecipients(Document, Root, Recipients.Where(M => M.Type == MailAddress.AddressType.BCC));

                    // Replace Encoding
                    QuickLogger.LogInfo("Replace encoding declaration");
                    // Declares UTF-8 because the save below writes UTF-8. This keeps the
                    // declaration consistent with the bytes.
                    ReplaceCharSet(Root, "UTF-8");

                    // Repair Invalid Styling
                    QuickLogger.LogInfo("Repair column spacing for MS Outlook");
                    RepairColumnSpacing(Root);

                    // Repair Invalid Styling
                    QuickLogger.LogInfo("Repair print margins for MS Outlook");
                    FixPrintMargins(Root);
                    
                    if (ApplyCustomProcessing != null)
                    {
                        QuickLogger.LogInfo("Applying external document processing handler");
                        // Runs after all built-in edits, so the handler sees and can override
                        // their results.
                        ApplyCustomProcessing(Document);
                    }

                    // Save to HTML
                    QuickLogger.LogInfo("Resetting current file contents");
                    // Load left the position at the end. SetLength(0) also moves it back to 0, so
                    // the save starts at the beginning. It also ensures no bytes of a longer
                    // original remain.
                    fileStream.SetLength(0);
                    Document.Save(fileStream, new UTF8Encoding(false));
                }
            }
            catch (Exception E)
            {
                QuickLogger.LogError($"Failed to fix HTML: {E}");
            }
        }
        /// <summary>
        /// Appends a landscape section-break line break as the last child of every body element.
        /// </summary>
        private static void FixPrintMargins(HtmlNode Root)
        {
            foreach (var Body in Root.Descendants().Where(N => N.Name == "body"))
            {
                var Break = HtmlNode.CreateNode(@"<br style='page-break-before:auto;mso-break-type:section-break;mso-page-orientation:landscape;' />");
                Body.AppendChild(Break);
            }
        }
        /// <summary>
        /// Targets tables with a width attribute whose style holds width: and 100%, but neither px
        /// nor %;, and with exactly three td descendants, nested tables included.
        /// </summary>
        private static void RepairColumnSpacing(HtmlNode Root)
        {
            //e.g. <div class="WordSection1">
            //   <table class="MsoNormalTable" width="100%" cellspacing="0" cellpadding="0" border="0">
            //      <tr>
            //         <td width="50%" valign="top" style="width: 50.0%">
            //         <span lang="EN-GB">...</span>
            //         </td> <-- Fix by adding width="50%"
            //         <td width="50%" valign="top" style="width: 50.0%">
            foreach (var Table in Root.Descendants().Where(N => N.Name == "table"))
            {
                if (Table.Attributes == null ||
                    !Table.Attributes.Contains("width") ||
                    !Table.Attributes.Contains("style") ||
                    !Table.Attributes["style"].Value.Contains("width:") ||
                    !Table.Attributes["style"].Value.Contains("100%") ||
                    Table.Attributes["style"].Value.Contains("px") ||
                    Table.Attributes["style"].Value.Contains("%;"))
                {
                    continue;
                }

                // Columns is a lazy query, so Count, First, Last and Skip each re-walk the table.
                var Columns = Table.Descendants().Where(M => M.Name == "td");
                if (Columns.Count() != 3) continue;
                {
                    // Removes from width: through the first semicolon after 100%. Example: style
                    // width:100% ;border:none has Start 0, Split 7 and End 9. Removing 10
                    // characters leaves border:none, and the result is
                    // border:none;mso-cellspacing:0.
                    var Value = Table.Attributes["style"].Value;
                    int Start = Value.IndexOf("width:");
                    int Split = Value.IndexOf("100%");
                    int End = Value.IndexOf(";", Split);
                    // A 100% with no later semicolon leaves the table untouched.
                    if (End == -1) continue;
                    Table.Attributes["style"].Value = Value.Remove(Start, End - Start + 1) + ";mso-cellspacing:0";
                    var First = Columns.First();
                    // The table style is already rewritten at this point. Skipping here leaves
                    // that change in place while the cells stay as they were.
                    if (!First.Attributes.Contains("style") ||
                        First.Attributes["style"].Value.Contains("px") ||
                        First.Attributes["style"].Value.Contains("%;")) continue;
                    var Last = Columns.Last();
                    if (!Last.Attributes.Contains("style") ||
                        Last.Attributes["style"].Value.Contains("px") ||
                        Last.Attributes["style"].Value.Contains("%;")) continue;
                    // The first and last cells get a fixed 200px width. The middle cell keeps its
                    // own width.
                    First.Attributes["style"].Value += $";width: {200}px;";
                    Last.Attributes["style"].Value += $";width: {200}px";
                    var Second = Columns.Skip(1).First();
                    // A middle cell holding only whitespace, such as &nbsp; text, is emptied.
                    if (Second != null && Second.InnerHtml != null && String.IsNullOrWhiteSpace(Second.InnerHtml))
                    {
                        Second.InnerHtml = "";
                    }
                }
            }
        }

        /// <summary>
        /// Only the first meta with http-equiv and a content containing charset= is changed.
        /// Example: text/html; charset=iso-8859-1 becomes text/html; charset=UTF-8. Any text after
        /// the old charset value is dropped.
        /// </summary>
        private static void ReplaceCharSet(HtmlNode Root, string NewCharSet)
        {
            //e.g. <meta content="text/html; charset=iso-8859-1" http-equiv="Content-Type">
            foreach (var Node in Root.Descendants().Where(N => N.Name == "meta"))
            {
                if (Node.Attributes.Contains("http-equiv") &&
                    Node.Attributes.Contains("content") &&
                    Node.Attributes["content"].Value.Contains("charset="))
                {
                    // e.g. content="text/html; charset=iso-8859-1"
                    string Content = Node.Attributes["content"].Value;
                    string Keep = Content.Substring(0, Content.IndexOf("charset=") + 8);
                    Node.Attributes["content"].Value = Keep + NewCharSet;
                    return;
                }
            }
        }

        /// <summary>
        /// Nothing happens when no span matches the sender's name.
        /// </summary>
        private static void ReplaceSender(HtmlDocument Document, HtmlNode Root, MailAddress Sender)
        {
            //e.g. <sender name> An: <recipient name>
            if (Sender == null) return;

            // Find element where Name is similar
            var Replacement = GetSenderSpan(Root, Sender);
            if (Replacement != null)
            {
                var NewNode = Document.CreateTextNode(Sender.ToHTMLString());
                // Only the span's first child is swapped for the new text node. A second child, if
                // present, stays.
                Replacement.ReplaceChild(NewNode, Replacement.ChildNodes.First());
            }
        }

        /// <summary>
        /// Recipients is enumerated several times: Any, the span search and the join. The filtered
        /// query passed by FixHtml is re-run each time.
        /// </summary>
        private static void ReplaceRecipients(HtmlDocument Document, HtmlNode Root, IEnumerable<MailAddress> Recipients)
        {
            //e.g. <sender name> An: <recipient name>
            if (!Recipients.Any()) return;

            // Find element where Name is similar
            var Replacement = GetRecipientSpan(Root, Recipients);
            if (Replacement != null)
            {
                // Joins every recipient's HTML string with a comma and space. Example: two
                // recipients give A, B.
                string NewText = String.Empty;
                foreach (var Recipient in Recipients)
                {
                    if (NewText.Length > 0) NewText += ", ";
                    NewText += Recipient.ToHTMLString();
                }
                var NewNode = Document.CreateTextNode(NewText);
                Replacement.ReplaceChild(NewNode, Replacement.ChildNodes.First());
            }
        }

        /// <summary>
        /// A span with fewer than three children is tested and never descended into, even when it
        /// does not match. Other nodes, including larger spans, are searched child by child until
        /// the first hit.
        /// </summary>
        private static HtmlNode GetSenderSpan(HtmlNode Node, MailAddress Sender)
        {
            if (Node.Name == "span" && Node.ChildNodes.Count < 3)
            {
                if (CleanWhiteSpaces(Node.InnerText).Contains(Sender.Name))
                {
                    return Node;
                }
            }
            else
            {
                foreach (var Child in Node.ChildNodes)
                {
                    var Result = GetSenderSpan(Child, Sender);
                    if (Result != null) return Result;
                }
            }
            return null;
        }

        private static HtmlNode GetRecipientSpan(HtmlNode Node, IEnumerable<MailAddress> Recipients)
        {
            if (Node.Name == "span" && Node.ChildNodes.Count < 3)
            {
                string RawText = CleanWhiteSpaces(Node.InnerText);
                foreach (var Recipient in Recipients)
                {
                    // Every recipient name must occur in the same span's collapsed text. One
                    // missing name rejects the span, and the search then continues with its
                    // siblings.
                    if (!RawText.Contains(Recipient.Name) || ContainsTags(RawText))
                    {
                        return null;
					}
				}
				return Node;
            }
            else
            {
                foreach (var Child in Node.ChildNodes)
                {
                    var Result = GetRecipientSpan(Child, Recipients);
                    if (Result != null) return Result;
                }
            }
            return null;
        }

        /// <summary>
        /// Depth-first, like the span searches, but it tests every span. At the first span whose
        /// collapsed text contains any Item1, it replaces that span's first child with its raw
        /// InnerText with Item1 swapped for Item2. It then stops for the whole tree.
        /// </summary>
        private static bool ReplaceOnce(HtmlDocument Document, HtmlNode Node, Tuple<string,string>[] Replacements)
        {
            if (Node.Name == "span")
            {
                foreach (var Todo in Replacements)
                {
                    if (CleanWhiteSpaces(Node.InnerText).Contains(Todo.Item1))
                    {
                        var NewNode = Document.CreateTextNode(Node.InnerText.Replace(Todo.Item1, Todo.Item2));
                        Node.ReplaceChild(NewNode, Node.ChildNodes.First());
                        return true;
                    }
                }
            }
            else
            {
                foreach (var Child in Node.ChildNodes)
                {
                    if (ReplaceOnce(Document, Child, Replacements))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        /// <summary>
        /// Collapses each run of tabs, line breaks, spaces or literal &amp;nbsp; text into one
        /// space. Example: John\r\n  Smith becomes John Smith, so names wrapped in the source still
        /// match.
        /// </summary>
        private static string CleanWhiteSpaces(string Text)
        {
            return Regex.Replace(Text, @"(\t|\n|\r|\ |\&nbsp;)+", " ");
        }

        private static bool ContainsTags(string Text)
        {
            // Matches only a single-character tag with whitespace on both sides, such as " <b> ".
            return Regex.IsMatch(Text, @"(\t|\n|\r|\ |\&nbsp;)+<[^>]>(\t|\n|\r|\ |\&nbsp;)+");
        }
    }
}
