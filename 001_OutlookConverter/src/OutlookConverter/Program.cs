/*
 * Routes command-line calls to one of two Outlook automation jobs and turns their results into
 * exit codes. Both jobs start from GetApplicationObject, which attaches to a running Outlook or
 * starts one and logs it on. DoConvert opens a contact file and saves it as RTF. sendEmail reads a
 * JSON settings file and turns inline base64 images in the body into attachments referenced by
 * content id. It then adds listed files and To, BCC and CC recipients, and either sends or shows
 * the message. Each job catches every exception and reports it as false.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using Outlook = Microsoft.Office.Interop.Outlook;
using SimpleJSON;

namespace OutlookConverter {
    static class Program {
        static Outlook.Application GetApplicationObject() {
            Outlook.Application application = null;

            // Check whether there is an Outlook process running.
            if (Process.GetProcessesByName("OUTLOOK").Count() > 0) {
                // If so, use the GetActiveObject method to obtain the process and cast it to an Application object.
                application = Marshal.GetActiveObject("Outlook.Application") as Outlook.Application;
            } else {
                // If not, create a new instance of Outlook and log on to the default profile.
                application = new Outlook.Application();
                Outlook.NameSpace nameSpace = application.GetNamespace("MAPI");
                // Missing.Value leaves the optional show-dialog and new-session arguments of Logon
                // at their defaults.
                nameSpace.Logon(string.Empty, string.Empty, Missing.Value, Missing.Value);
            }
            return application;
        }

        /// <summary>
        /// Returns false on any failure, which Main turns into exit code 3; Main has already
        /// checked that the input file exists.
        /// </summary>
        private static bool DoConvert(string inputFilename, string outputFilename) {
            try {
                Outlook.Application app = GetApplicationObject();
                var item = app.Session.OpenSharedItem(inputFilename);
                // If the opened item is not a contact, the cast yields null and SaveAs throws, so
                // the method returns false.
                var contact = item as Outlook.ContactItem;
                contact.SaveAs(outputFilename, Outlook.OlSaveAsType.olRTF);
                
            }
            catch (Exception excep) {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Returns true only after the message was sent or displayed; a missing file, bad JSON, bad
        /// base64 or any Outlook error ends in false.
        /// </summary>
        private static bool sendEmail(string filename) {
            try {
                // The settings are read from the top-level "MailSettings" object, not through
                // MailSettingsRoot.
                JSONObject jsonObject = JSON.Parse(File.ReadAllText(filename)).AsObject["MailSettings"].AsObject;

                MailSettings mailSettings = new MailSettings();
                mailSettings.HTMLMail = jsonObject["HTMLMail"].AsBool;
                mailSettings.MailAttachments = jsonObject["MailAttachments"];
                mailSettings.MailBCCRecipient = jsonObject["MailBCCRecipient"];
                mailSettings.MailCCRecipient = jsonObject["MailCCRecipient"];
                mailSettings.MailProtocol = jsonObject["MailProtocol"];
                mailSettings.MailRecipient = jsonObject["MailRecipient"];
                mailSettings.MailSendImmediate = jsonObject["MailSendImmediate"].AsBool;
                mailSettings.MailSubject = jsonObject["MailSubject"];
                mailSettings.MailText = jsonObject["MailText"];
                mailSettings.TraceFilename = jsonObject["TraceFilename"];
                // Blank text becomes "" so that the image scan below can call IndexOf on body
                // without a null check.
                if (string.IsNullOrWhiteSpace(mailSettings.MailText)) {
                    mailSettings.MailText = "";
                }
                if (string.IsNullOrWhiteSpace(mailSettings.MailSubject)) {
                    mailSettings.MailSubject = "";
                }

                var body = mailSettings.MailText;

                Outlook.Application app = GetApplicationObject();
                Outlook.MailItem oMsg = (Outlook.MailItem)app.CreateItem(Outlook.OlItemType.olMailItem);
                oMsg.Subject = mailSettings.MailSubject;
                // The format is set before the body is assigned, and the image scan below runs for
                // both formats.
                oMsg.BodyFormat = mailSettings.HTMLMail ? Outlook.OlBodyFormat.olFormatHTML : Outlook.OlBodyFormat.olFormatPlain;

                // attachmentIdx is the attachment position and also numbers content ids and
                // temporary files. It grows for every img source scanned, embedded or not, and
                // carries on into the file attachments below.
                int attachmentIdx = 1;
                
                int cidPos = 0;

                const string imgTag = "<img ";
                const string srcTag = "src=\"";

                // Each pass finds the next "<img " and then its src value up to the closing quote.
                // Example: for a first image with src="data:image/png;base64,<data>", <data> is
                // decoded and written to 1.data beside the settings file. It is attached at
                // position 1 with content id cibimage1, and src becomes "cid:cibimage1".
                while ((cidPos=body.IndexOf(imgTag, cidPos)) >= 0) {
                    cidPos = body.IndexOf(srcTag, cidPos) ;
                    // An img tag with no src after it ends the scan.
                    if (cidPos <= 0) {
                        break;
                    }
                    cidPos+=srcTag.Length;

                    var cidImgName = "cibimage" + attachmentIdx.ToString();

                    // With no closing quote, endPos is -1 and Substring throws, so the whole call
                    // returns false.
                    var endPos = body.IndexOf('\"', cidPos);

                    var base64 = body.Substring(cidPos, endPos - cidPos);
                    
                    // Only values containing "base64," are embedded; other sources such as plain
                    // URLs stay as they are but still use up an index.
                    var embedded = base64.IndexOf("base64,");
                    if (embedded > 0)
                    {
                        // Skipping 7 characters, the length of "base64,", leaves only the encoded
                        // data.
                        base64 = base64.Substring(embedded + 7);
                        byte[] pic = Convert.FromBase64String(base64);

                        // The temporary file is named by index in the settings file's directory,
                        // so a later run with the same index overwrites it.
                        var fileName = Path.Combine(Path.GetDirectoryName(filename), attachmentIdx.ToString() + ".data");

                        File.WriteAllBytes(fileName, pic);

                        var att = oMsg.Attachments.Add(fileName, Outlook.OlAttachmentType.olByValue, attachmentIdx, "");
                        // Gives the attachment the content id that the "cid:" reference written
                        // into the body points to.
                        att.PropertyAccessor.SetProperty(
                            "http://schemas.microsoft.com/mapi/proptag/0x3712001F", cidImgName);

                        // Only the value between the quotes is replaced. cidPos still points at
                        // the start of the new value, so the next search resumes inside the
                        // shortened body.
                        body = body.Substring(0, cidPos) + "cid:" + cidImgName + body.Substring(endPos);
                    }
                    //move on, after ending "
                    cidPos++;
                    attachmentIdx++;
                }

                // The body is assigned only after every image reference has been rewritten.
                if (mailSettings.HTMLMail) {
                    oMsg.HTMLBody = body;
                } else {
                    oMsg.Body = body;
                }

                if (!string.IsNullOrEmpty(mailSettings.MailAttachments)) {
                    // Each semicolon-separated path is attached by value at positions following
                    // the inline images.
                    string[] attachments = mailSettings.MailAttachments.Split(';');
                    for (int attachmentCounter = 0; attachmentCounter < attachments.Length; attachmentCounter++) {
                        Outlook.Attachment attachment = oMsg.Attachments.Add(attachments[attachmentCounter], Outlook.OlAttachmentType.olByValue, attachmentIdx, "");
                        attachmentIdx++;
                    }
                }
                // Each recipient list is split on ';', and every entry is added, given its type
                // and resolved on its own.
                if (!string.IsNullOrEmpty(mailSettings.MailRecipient)) {
                    string[] mailRecipient = mailSettings.MailRecipient.Split(';');
                    for (int recipientCounter = 0; recipientCounter < mailRecipient.Length; recipientCounter++) {
                        Outlook.Recipient recipient = oMsg.Recipients.Add(mailRecipient[recipientCounter]);
                        recipient.Type = (int)Outlook.OlMailRecipientType.olTo;
                        recipient.Resolve();
                    }
                }
                if (!string.IsNullOrEmpty(mailSettings.MailBCCRecipient)) {
                    string[] mailBCCRecipient = mailSettings.MailBCCRecipient.Split(';');
                    for (int recipientCounter = 0; recipientCounter < mailBCCRecipient.Length; recipientCounter++) {
                        Outlook.Recipient recipient = oMsg.Recipients.Add(mailBCCRecipient[recipientCounter]);
                        recipient.Type = (int)Outlook.OlMailRecipientType.olBCC;
                        recipient.Resolve();
                    }
                }
                if (!string.IsNullOrEmpty(mailSettings.MailCCRecipient)) {
                    string[] mailCCRecipient = mailSettings.MailCCRecipient.Split(';');
                    for (int recipientCounter = 0; recipientCounter < mailCCRecipient.Length; recipientCounter++) {
                        Outlook.Recipient recipient = oMsg.Recipients.Add(mailCCRecipient[recipientCounter]);
                        recipient.Type = (int)Outlook.OlMailRecipientType.olCC;
                        recipient.Resolve();
                    }
                }
                // The inspector is taken before Display so that Activate can bring the new window
                // to the front; Display(false) does not wait for the window to close.
                if (mailSettings.MailSendImmediate) {
                    oMsg.Send();
                } else {
                    Outlook.Inspector oInspector = oMsg.GetInspector;
                    oMsg.Display(false);
                    oInspector.Activate();
                }
            }
            catch (Exception excep) {
                return false;
            }
            return true;
        }


        ///<summary>
        /// The main entry point for the application.
        ///</summary>
        [STAThread]
        private static void Main(string[] args) {

            // --sendEmail is checked first, and any further arguments are ignored.
            if (args.Length >= 2 && args[0] == "--sendEmail") {
                if (!sendEmail(args[1])) {
                    Environment.Exit(3);
                }
                return;
            }

            // Conversion needs exactly an input and an output path. Exit codes are 1 for a wrong
            // count, 2 for a missing input, 3 for a failed conversion and 0 on success.
            if (args.Length != 2) {
                Environment.Exit(1);
            }
            if (!File.Exists(args[0])) {
                Environment.Exit(2);
            }

            if (!DoConvert(args[0], args[1])) {
                Environment.Exit(3);
            }
        }
    }
}
