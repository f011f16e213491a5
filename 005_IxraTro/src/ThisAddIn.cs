/*
 * The Outlook add-in's start. It
 * creates the suite's one ribbon, reads the settings through SettingsReaderQuick (the reader that
 * holds the Outlook option), and answers the ribbon's export pipeline: GetPDF turns the items
 * selected in the active explorer into PDFs through the engine, one mail at a time, with the
 * batch progress window (on the add-in's UI thread) when more than one is selected, and hands
 * their PDFs on as one document, joined as the pipeline joins Excel's selected sheets. Each mail
 * is normalized (OutlookAddinFactory), saved as HTML, prepared (PreparedMailItem), repaired
 * (CustomizeHTML.FixHtml) and converted by an engine job, with its attachments embedded when
 * the Outlook option asks for them.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Windows.Threading;
using AddinRibbon;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.Utils;
using Alvavex.Wrappers.BrewerApi;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Outlook;
using Exception = System.Exception;

[assembly: InternalsVisibleTo("IxraTro.Tests")]
[assembly: InternalsVisibleTo("OutlookHost")]

namespace IxraTro
{
    public sealed partial class ThisAddIn : IAlvavexPdfBrewerAddIn
    {
        private Ribbon ribbon;

        /// <summary>The add-in's UI thread, on which its windows are shown.</summary>
        private Dispatcher Dispatcher;

        public SettingsReader BrewerSettings { get; private set; }

        private void InternalStartup()
        {
            this.Startup += (sender, e) =>
            {
                Dispatcher = Dispatcher.CurrentDispatcher;
                QuickLogger.LogInfo("Outlook add-in started");
            };
            this.Shutdown += ThisAddIn_Shutdown;
        }

        protected override IRibbonExtensibility CreateRibbonExtensibilityObject()
        {
            try
            {
                BrewerSettings = new SettingsReaderQuick();
                CultureInfo Culture = CultureInfo.GetCultureInfo(Application.LanguageSettings[MsoAppLanguageID.msoLanguageIDUI]);
                ribbon = new Ribbon(Culture, this);
                return ribbon;
            }
            catch (Exception ex)
            {
                QuickLogger.LogError("Ribbon creation failed: " + ex);
                return null;
            }
        }

        private void ThisAddIn_Shutdown(object sender, EventArgs e)
        {
            if (ribbon == null)
                return;
            ribbon.SaveCachedSettings();
            SettingsWriter.SaveOutlookSettings(BrewerSettings.OutlookCreateWithAttachment);
        }

        /// <summary>
        /// The selected items that can be converted (mails, meeting requests, appointments), in
        /// selection order; other kinds are skipped.
        /// </summary>
        internal List<IOutlookItem> GetSelectedItems()
        {
            List<IOutlookItem> Items = new List<IOutlookItem>();
            foreach (object Selected in Application.ActiveExplorer().Selection)
            {
                IOutlookItem Item = OutlookAddinFactory.Build(Selected);
                if (Item != null)
                    Items.Add(Item);
            }
            return Items;
        }

        /// <summary>
        /// Converts the selected items into PDFs in TempPath and returns the one document that the
        /// ribbon's pipeline hands on: the PDF of a single item, or the items' PDFs joined. With
        /// several items the batch window shows the progress.
        /// </summary>
        public string GetPDF(string TempPath, string documentName = "")
        {
            List<IOutlookItem> Items = GetSelectedItems();
            List<string> Pdfs = new List<string>();
            if (Items.Count > 1)
                Dispatcher.Invoke(() => ConvertBatch(Items, TempPath, Pdfs));
            else
                ConvertMails(Items, TempPath, Pdfs, (Current, Total) => { }, () => false);
            if (Pdfs.Count < 2)
                return Pdfs.FirstOrDefault() ?? "";
            CreationParameters Joined = JoinPdfs(Pdfs, TempPath);
            CreateOutputStep.GetMergedPDF(Joined);
            return Joined.ExportedDocument;
        }

        /// <summary>
        /// Shows the batch window, whose worker runs the batch loop; GetPDF runs in the pipeline's
        /// worker thread, so this is called on the add-in's UI thread.
        /// </summary>
        private void ConvertBatch(List<IOutlookItem> Items, string TempPath, List<string> Pdfs)
        {
            BackgroundWorker Worker = new BackgroundWorker();
            MailBatchProgress Window = null;
            Worker.DoWork += (s, e) => ConvertMails(Items, TempPath, Pdfs,
                (Current, Total) => Window.Dispatcher.Invoke(() => Window.SetProgress(Current, Total)),
                () => Window.WindowClosed);
            Window = new MailBatchProgress(ribbon.ResourceManager, Worker);
            Window.ShowDialog();
        }

        /// <summary>
        /// The pipeline's merge of the items' PDFs, in selection order, as its merge mode joins
        /// Excel's selected sheets: into a folder of its own under the first item's name. The list
        /// is copied, as a cancelled batch's worker may still add the item it was converting.
        /// </summary>
        internal CreationParameters JoinPdfs(List<string> Pdfs, string TempPath)
        {
            string Folder = Path.Combine(TempPath, Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            return new CreationParameters
            {
                ExportedDocument = Path.Combine(Folder, Path.GetFileName(Pdfs[0])),
                ExportedDocumentsToMerge = new List<string>(Pdfs),
            };
        }

        /// <summary>
        /// The batch loop: converts one item after the other until all are done or Cancelled
        /// says stop, reporting each step before it runs.
        /// </summary>
        internal void ConvertMails(List<IOutlookItem> Items, string TempPath, List<string> Pdfs, Action<int, int> Progress, Func<bool> Cancelled)
        {
            for (int Index = 0; Index < Items.Count && !Cancelled(); Index++)
            {
                Progress(Index + 1, Items.Count);
                Pdfs.Add(ConvertMail(Items[Index], TempPath));
            }
        }

        /// <summary>
        /// Saves the item as HTML in a folder of its own, with the attachments when they are to be
        /// embedded, and takes its sender and recipients for the HTML repair.
        /// </summary>
        internal PreparedMailItem PrepareMail(IOutlookItem Item, string TempPath)
        {
            string Folder = Path.Combine(TempPath, Guid.NewGuid().ToString());
            Directory.CreateDirectory(Folder);
            PreparedMailItem Mail = new PreparedMailItem
            {
                Subject = Item.Subject,
                HtmlPath = Path.Combine(Folder, FileName(Item.Subject) + ".htm"),
                Sender = new MailAddress(MailAddress.AddressType.Sender, Item.SenderEmailAddress, Item.SenderName),
            };
            Mail.TempFolders.Add(Folder);

            foreach (Recipient Recipient in Item.Recipients)
            {
                MailAddress.AddressType Type =
                    Recipient.Type == (int)OlMailRecipientType.olCC ? MailAddress.AddressType.CC :
                    Recipient.Type == (int)OlMailRecipientType.olBCC ? MailAddress.AddressType.BCC :
                    MailAddress.AddressType.Recipient;
                Mail.Recipients.Add(new MailAddress(Type, Recipient.Address, Recipient.Name));
            }

            Item.SaveAs(Mail.HtmlPath, OlSaveAsType.olHTML);

            if (BrewerSettings.OutlookCreateWithAttachment)
            {
                foreach (Attachment Attachment in Item.Attachments)
                {
                    string AttachmentPath = Path.Combine(Folder, Attachment.FileName);
                    Attachment.SaveAsFile(AttachmentPath);
                    Mail.EmbeddedFiles.Add(AttachmentPath);
                }
            }
            return Mail;
        }

        /// <summary>
        /// Prepares and repairs the item's HTML, has the engine convert it into TempPath (a name
        /// taken by an earlier mail gets a number), removes the mail's folder and returns the PDF.
        /// </summary>
        internal string ConvertMail(IOutlookItem Item, string TempPath)
        {
            PreparedMailItem Mail = PrepareMail(Item, TempPath);
            CustomizeHTML.FixHtml(Mail.HtmlPath, Mail.Sender, Mail.Recipients, CustomizeHTML.RemoveInvalidMsoLevelText);

            string Name = FileName(Mail.Subject);
            for (int Number = 2; File.Exists(Path.Combine(TempPath, Name + ".pdf")); Number++)
                Name = FileName(Mail.Subject) + " (" + Number + ")";

            string Pdf;
            using (AlvavexPdfbrewerApiJob job = new AlvavexPdfbrewerApiJob(0))
            {
                job.setProperty(AlvavexProperty.LicenseCompany, "<LICENSE_COMPANY>");
                job.setProperty(AlvavexProperty.LicenseKey, "<LICENSE_KEY>");
                job.setProperty(AlvavexProperty.BrewerIntermediateStep, "Y");
                job.setProperty(AlvavexProperty.InputFilename, Mail.HtmlPath);
                job.setProperty(AlvavexProperty.UsedProfile, "INFILE");
                job.setProperty(AlvavexProperty.SaveLocation, "1");
                job.setProperty(AlvavexProperty.FileExistsAction, "Y");
                job.setProperty(AlvavexProperty.StartAction, "1");
                job.setProperty(AlvavexProperty.FileQuery, "1");
                job.setProperty(AlvavexProperty.DestinationDirectory, TempPath);
                job.setProperty(AlvavexProperty.DestinationFilename, Name);
                job.setProperty(AlvavexProperty.ApiSynchronization, "1");
                foreach (string EmbeddedFile in Mail.EmbeddedFiles)
                {
                    job.setProperty(AlvavexProperty.EmbeddedFilesAdd, EmbeddedFile);
                }

                job.start();
                job.print();
                Pdf = job.getProperty(AlvavexProperty.OutputFilename);
            }

            foreach (string Folder in Mail.TempFolders)
            {
                Directory.Delete(Folder, true);
            }
            return Pdf;
        }

        /// <summary>The subject as a file name: characters a file name cannot hold become "_".</summary>
        private static string FileName(string Subject)
        {
            string Name = string.IsNullOrWhiteSpace(Subject) ? "Mail" : Subject.Trim();
            foreach (char Invalid in Path.GetInvalidFileNameChars())
                Name = Name.Replace(Invalid, '_');
            return Name;
        }

        private IOutlookItem FirstSelected => GetSelectedItems().FirstOrDefault();

        /// <summary>Mails are stored by Outlook itself: there is nothing to save.</summary>
        public void SaveDocument()
        {
        }

        public string GetName(string subName = "")
        {
            return FileName(FirstSelected?.Subject) + ".msg";
        }

        public string GetTitle() => FirstSelected?.Subject ?? "";
        public string GetAuthor() => FirstSelected?.SenderName ?? "";
        public string GetKeywords() => "";
        public string GetSubject() => FirstSelected?.Subject ?? "";

        /// <summary>Outlook shows no document in protected view.</summary>
        public bool IsProtectedView() => false;

        /// <summary>A mail has no editable source document to embed.</summary>
        public string GetHybridSource(string TempPath) => "";

        /// <summary>True when this is the only connected COM add-in of the suite.</summary>
        public bool OnlyALVAVEXAddin()
        {
            int Count = 0;
            foreach (COMAddIn AddIn in Application.COMAddIns)
            {
                if (AddIn.Connect && AddIn.Object is IAlvavexPdfBrewerAddIn)
                    Count++;
            }
            return Count == 1;
        }

        public int GetHwnd() => Process.GetCurrentProcess().MainWindowHandle.ToInt32();

        public bool IsMaximized() => Application.ActiveExplorer().WindowState == OlWindowState.olMaximized;

        /// <summary>Mails carry no drawing shapes.</summary>
        public string GetShapes() => "";
    }
}
