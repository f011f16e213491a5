/*
 * Lets the user choose how to protect or unprotect a set of documents. The constructor receives
 * two pipe-separated path lists: one holds the documents the operation applies to, the other the
 * documents it doesn't, and their counts decide which buttons and labels appear. "Process all"
 * opens one settings dialog for every matching document. "Process each" opens one dialog per
 * document, each with a skip option. Both paths then queue the resulting jobs in a batch progress
 * window. Mode picks the encrypt or decrypt dialogs and job types throughout, and the window
 * closes itself before either path starts.
 */
using Alvavex.UI.CommonStyle;
using Alvavex.UI.Neo;
using BrewerUI.Localization;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace BrewerUI.Encryption
{
    // <summary>
    // Interaction logic for CryptChooseWindow.xaml
    // </summary>
    public partial class CryptChooseWindow : WindowNeo
    {
        private readonly CryptChooseWindowMode Mode;
        private readonly CryptChooseWindowViewModel Model;

        /// <summary>
        /// Split from the pipe-separated constructor arguments with empty entries dropped, so
        /// "a.pdf||b.pdf|" gives two paths and an empty string gives an empty list.
        /// </summary>
        private readonly List<string> NotMatchingDocuments;
        private readonly List<string> MatchingDocuments;
        /// <summary>
        /// The unsplit string is kept so ProcessAll can hand all paths to a single dialog, which
        /// then sees more than one file.
        /// </summary>
        private readonly string RawMatchingDocuments;

        private readonly ProxyFrameworkElement LabelTitle = null;
        private readonly ProxyFrameworkElement Option1 = null;
        private readonly ProxyFrameworkElement LabelInfo1 = null;
        private readonly ProxyFrameworkElement LabelInfo2 = null;

        private SettingsConnector Connector;

        /// <summary>
        /// True only when there is exactly one matching document and no non-matching ones; it is
        /// set once in the constructor.
        /// </summary>
        public bool DirectAccess { get; private set; }

        public CryptChooseWindow(CryptChooseWindowMode Mode, string NotMatchingDocuments, string MatchingDocuments, SettingsConnector Connector)
        {
            InitializeComponent();

            this.Model = new CryptChooseWindowViewModel();
            this.DataContext = Model;

            this.Mode = Mode;
            this.Connector = Connector;

            this.RawMatchingDocuments = MatchingDocuments;

            this.NotMatchingDocuments = new List<string>(NotMatchingDocuments.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));
            this.MatchingDocuments = new List<string>(MatchingDocuments.Split(new char[] { '|' }, StringSplitOptions.RemoveEmptyEntries));

            // Example: "x.pdf" with "" for the other list sets DirectAccess, while "x.pdf|y.pdf"
            // doesn't.
            if ((this.MatchingDocuments.Count == 1) && (this.NotMatchingDocuments.Count == 0))
            {
                this.DirectAccess = true;
            }

            // The first tooltip is null when nothing matches, so no empty tooltip appears. The
            // second becomes an empty string when there are no non-matching documents, a case in
            // which its label is collapsed below.
            Model.Info1ToolTip = (this.MatchingDocuments.Count == 0) ? (null) : string.Join(Environment.NewLine, this.MatchingDocuments.ToArray());
            Model.Info2ToolTip = string.Join(Environment.NewLine, this.NotMatchingDocuments.ToArray());

            if (this.NotMatchingDocuments.Count == 0)
            {
                CryptChooseWindowInfo2.Visibility = Visibility.Collapsed;
            }

            // With one matching document only the "all" button stays. With none, both buttons and
            // the separator are hidden, leaving the info text and cancel.
            if (this.MatchingDocuments.Count < 2)
            {
                CryptChooseWindowOption2Button.Visibility = Visibility.Collapsed;

                if (this.MatchingDocuments.Count == 0)
                {
                    CryptChooseWindowOption1Button.Visibility = Visibility.Collapsed;
                    CryptChooseWindowBorder.Visibility = Visibility.Collapsed;
                }
            }

            // Each label key gets 'M' when its count is above one and 'S' otherwise, so three
            // matching documents in Encrypt mode give "0038M" and one gives "0038S". The Option1
            // key also depends on whether any non-matching documents exist. The Update methods
            // below read the Content of these proxy fields, so they rely on these Builder calls
            // having filled them.
            switch (Mode)
            {
                case CryptChooseWindowMode.Encrypt:
                    GenericExtensions.SetTextIcon(CryptChooseWindowOption1Button, "");
                    ProxyFrameworkElement.Builder(ref LabelTitle, "Compress Documents", UpdateTitle, true);
                    ProxyFrameworkElement.Builder(ref LabelInfo1, "0038" + ((this.MatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateInfo1, true);
                    ProxyFrameworkElement.Builder(ref LabelInfo2, "0039" + ((this.NotMatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateInfo2, true);
                    if (this.NotMatchingDocuments.Count == 0)
                    {
                        ProxyFrameworkElement.Builder(ref Option1, "0040" + ((this.MatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateOption1, true);
                    }
                    else
                    {
                        ProxyFrameworkElement.Builder(ref Option1, "0041" + ((this.MatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateOption1, true);
                    }
                    break;
                case CryptChooseWindowMode.Decrypt:
                    GenericExtensions.SetTextIcon(CryptChooseWindowOption1Button, "");
                    ProxyFrameworkElement.Builder(ref LabelTitle, "Decompress Documents", UpdateTitle, true);
                    ProxyFrameworkElement.Builder(ref LabelInfo1, "0042" + ((this.MatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateInfo1, true);
                    ProxyFrameworkElement.Builder(ref LabelInfo2, "0043" + ((this.NotMatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateInfo2, true);
                    if (this.NotMatchingDocuments.Count == 0)
                    {
                        ProxyFrameworkElement.Builder(ref Option1, "0044" + ((this.MatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateOption1, true);
                    }
                    else
                    {
                        ProxyFrameworkElement.Builder(ref Option1, "0045" + ((this.MatchingDocuments.Count > 1) ? ('M') : ('S')), UpdateOption1, true);
                    }
                    break;
            }
        }

        /// <summary>
        /// Joins the application name directly to the localized title text, with no separator added
        /// here.
        /// </summary>
        public void UpdateTitle()
        {
            Title = Connector.getProperty("AppName") + LabelTitle.Content;
        }

        public void UpdateInfo1()
        {
            // Prefixes the count, so two documents give "2 " followed by the label text.
            CryptChooseWindowInfo1.Text = MatchingDocuments.Count + " " + LabelInfo1.Content;
        }

        public void UpdateInfo2()
        {
            CryptChooseWindowInfo2.Text = NotMatchingDocuments.Count + " " + LabelInfo2.Content;
        }

        /// <summary>
        /// Shows one dialog per matching document, each with a skip button. A confirmed dialog
        /// queues a job with that dialog's settings, and a skip moves on to the next document.
        /// Closing a dialog any other way returns at once, so none of the queued jobs run. Jobs
        /// start only if at least one was queued, and then the progress window is shown modally.
        /// </summary>
        private void ProcessEach()
        {
            BrewerUI.BatchProgress.BatchProgressWindow BatchProcessor = new BatchProgress.BatchProgressWindow(10);
            BatchProcessor.EarlyProcessing = false;

            foreach (string Document in this.MatchingDocuments)
            {

                switch (Mode)
                {
                    case CryptChooseWindowMode.Encrypt:
                        // Passing true enables the skip button; each encrypt job also gets a fresh
                        // GUID string.
                        FileEncrypt EncryptionWindow = new FileEncrypt(Connector, Document, true);
                        EncryptionWindow.ShowDialog();
                        if (EncryptionWindow.Proceed)
                        {
                            BatchProcessor.AddJob(new EncryptJobEntry(Connector, Document, EncryptionWindow.Overwrite, EncryptionWindow.ResultFormat, EncryptionWindow.ResultPassword, Guid.NewGuid().ToString(), true, true, true, true, true, true, true));
                        }
                        else if (!EncryptionWindow.Skip)
                        {
                            // The dialog was neither confirmed nor skipped, so the whole run is
                            // abandoned, including jobs already added.
                            return;
                        }
                        break;
                    case CryptChooseWindowMode.Decrypt:
                        FileDecrypt DecryptionWindow = new FileDecrypt(Connector, Document, true);
                        DecryptionWindow.ShowDialog();
                        if (DecryptionWindow.Proceed)
                        {
                            BatchProcessor.AddJob(new DecryptJobEntry(Connector, Document, DecryptionWindow.Overwrite, DecryptionWindow.ResultFormat, DecryptionWindow.ResultPassword));
                        }
                        else if (!DecryptionWindow.Skip)
                        {
                            return;
                        }
                        break;

                }
            }

            // When every document was skipped, nothing runs and no progress window appears.
            if (BatchProcessor.RegisteredJobs > 0)
            {
                BatchProcessor.ExecuteJobs();
                BatchProcessor.ShowDialog();
            }
        }

        /// <summary>
        /// Closes the chooser before the per-document dialogs open, so it isn't left on screen
        /// behind them.
        /// </summary>
        private void ProcessEachClick(object sender, RoutedEventArgs e)
        {
            Close();
            ProcessEach();
        }

        /// <summary>
        /// Asks for settings once and creates a job for every matching document with the same
        /// overwrite flag, name pattern and password. The dialog gets the raw list, so with several
        /// documents it starts from a generic numbered name rather than one file's name. Cancelling
        /// the dialog returns before any job is queued.
        /// </summary>
        public void ProcessAll()
        {
            BrewerUI.BatchProgress.BatchProgressWindow JobProcessor = new BatchProgress.BatchProgressWindow(10);
            switch (Mode)
            {
                case CryptChooseWindowMode.Encrypt:
                    FileEncrypt EncryptionWindow = new FileEncrypt(Connector, RawMatchingDocuments, false);
                    EncryptionWindow.ShowDialog();
                    if (!EncryptionWindow.Proceed)
                    {
                        return;
                    }
                    foreach (string Document in this.MatchingDocuments)
                    {
                        JobProcessor.AddJob(new EncryptJobEntry(Connector, Document, EncryptionWindow.Overwrite, EncryptionWindow.ResultFormat, EncryptionWindow.ResultPassword, Guid.NewGuid().ToString(), true, true, true, true, true, true, true));
                    }
                    break;
                case CryptChooseWindowMode.Decrypt:
                    FileDecrypt DecryptionWindow = new FileDecrypt(Connector, RawMatchingDocuments, false);
                    DecryptionWindow.ShowDialog();
                    if (!DecryptionWindow.Proceed)
                    {
                        return;
                    }
                    foreach (string Document in this.MatchingDocuments)
                    {
                        JobProcessor.AddJob(new DecryptJobEntry(Connector, Document, DecryptionWindow.Overwrite, DecryptionWindow.ResultFormat, DecryptionWindow.ResultPassword));
                    }
                    break;

            }
            JobProcessor.ShowDialog();
        }

        private void ProcessAllClick(object sender, RoutedEventArgs e)
        {
            Close();
            ProcessAll();
        }

        public void UpdateOption1()
        {
            CryptChooseWindowOption1Text.Text = Option1.Content;
        }

        /// <summary>
        /// Copies the window's visibility to the title and info proxies; Option1 isn't included.
        /// </summary>
        private void WindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            LabelTitle.IsVisible = IsVisible;
            LabelInfo1.IsVisible = IsVisible;
            LabelInfo2.IsVisible = IsVisible;
        }

        /// <summary>
        /// Returns a lookup that casts whatever PublicVoidProxyElements.Peek gives for a key to a
        /// string.
        /// </summary>
        public Func<string, string> TranslatorProxy { get => (string proxyFuncParam) => (string)PublicVoidProxyElements.Peek(proxyFuncParam); }
    }
}
