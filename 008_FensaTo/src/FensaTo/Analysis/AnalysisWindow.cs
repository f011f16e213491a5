/*
 * Builds a progress dashboard over the .tif files in a folder picked at startup. In the normal
 * mode, the constructor adds one Document per file to Documents. A background task wakes every
 * second and calls UpdateInformation, which rebuilds the count and percentage strings at most once
 * per SecondsUpdate seconds. It then raises a change notification for every property at once, so
 * the bound view refreshes. In "validate" mode the files are instead passed one by one to
 * Validator.Validate, with no background loop. Double-clicking a single grid row opens that
 * document's file.
 */
using FensaTo.Utils;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FensaTo.Analysis
{
    /// <summary>
    /// Interaction logic for AnalysisWindow.xaml
    /// </summary>
    public partial class AnalysisWindow : Window, INotifyPropertyChanged
    {
        public Collection<Document> Documents { get; set; } = new Collection<Document>();
        /// <summary>
        /// Completed count seen at the previous refresh; the next refresh subtracts it to get how
        /// many finished in between.
        /// </summary>
        public int LastCount = 0;
        /// <summary>
        /// Starts at construction time, so the first refresh happens only after more than
        /// SecondsUpdate seconds have passed.
        /// </summary>
        public DateTime LastUpdate = DateTime.UtcNow;
        public double SecondsUpdate = 5;
        /// <summary>
        /// Volatile so the loop on the worker thread sees the flag set by the Closed handler on the
        /// UI thread.
        /// </summary>
        private volatile bool WindowClosed = false;

        public AnalysisWindow(string Arg)
        {
            FolderBrowser fb = new FolderBrowser();
            // A cancelled or unanswered dialog returns false or null, which leads to the exception
            // below, so the window is never built.
            if (fb.ShowDialog().GetValueOrDefault())
            {
                DataContext = this;
                InitializeComponent();
                this.Title = fb.ResultPath;
                // The argument is compared in lower case, so "Validate" and "VALIDATE" also select
                // this mode.
                if (Arg.ToLower() == "validate")
                    Validate(fb.ResultPath);
                else
                {
                    // Background loop that runs until the window closes; it reads Documents from
                    // another thread, under a lock, while FillUp may still be adding to it.
                    Closed += (s, e) => WindowClosed = true;
                    Task.Factory.StartNew(() =>
                    {
                        do
                        {
                            // The sleep comes before the update, so after the window closes the
                            // loop runs at most one more UpdateInformation before it checks the
                            // flag and exits.
                            System.Threading.Thread.Sleep(1000);
                            UpdateInformation();
                        } while (!WindowClosed);
                    });
                    FillUp(fb.ResultPath);
                    // Set without its own notification; it reaches the view through the next
                    // all-properties notification from UpdateInformation.
                    TotalDocuments = $"Total de documentos {Documents.Count}";
                }
            }
            else
                throw new Exception("Analysis Error = No path was selected!");
        }

        public void UpdateInformation()
        {
            DateTime Now = DateTime.UtcNow;
            TimeSpan diff = Now - LastUpdate;
            // Called every second but gated here, so with SecondsUpdate of 5 the figures change
            // about every 5 to 6 seconds.
            if (diff.TotalSeconds > SecondsUpdate)
            {
                lock (Documents)
                {
                int TotalDocumentsCount = Documents.Count;
                int TotalCompleted = Documents.Where(D => D.Completed).Count();
                Completed = $"Completados {TotalCompleted} ({Math.Round((100.0 * TotalCompleted) / TotalDocumentsCount, 2)})%";
                int TotalFailure = Documents.Where(D => D.Failure).Count();
                Failure = $"Fallos {TotalFailure} ({Math.Round((100.0 * TotalFailure) / TotalDocumentsCount, 2)})%";
                int Updates = TotalCompleted - LastCount;
                LastCount = TotalCompleted;
                LastUpdate = Now;
                // Completions per second since the last refresh, rounded; for example, 30 new
                // completions over 6 s gives 5 doc/s.
                int UpdateRate = (int)Math.Round(Updates / diff.TotalSeconds);
                int Remaining = TotalDocumentsCount - TotalCompleted;
                if (UpdateRate > 0)
                {
                    // Integer division, so 101 remaining at 5 doc/s gives 20 s, shown as "0'
                    // 20''".
                    TimeSpan ts = TimeSpan.FromSeconds(Remaining / UpdateRate);
                    ETA = $"{(int)ts.TotalMinutes}' {ts.Seconds}'' ({UpdateRate} doc/s)";
                }
                else
                    ETA = "Infinito :)";
                int TotalGoodCheckMask = Documents.Where(D => D.CheckMaskOK).Count();
                GoodCheckMask = $"La máscara fué correcta {TotalGoodCheckMask} ({Math.Round((100.0 * TotalGoodCheckMask) / TotalDocumentsCount, 2)})%";
                int TotalGoodCheckMaskAfter = Documents.Where(D => D.CheckMaskOKAfter).Count();
                GoodCheckMaskAfter = $"La máscara fué correcta después {TotalGoodCheckMaskAfter} ({Math.Round((100.0 * TotalGoodCheckMaskAfter) / TotalDocumentsCount, 2)})%";

                int ValidAddress = Documents.Where(D => D.AddressStatus == FensaTo.AddressExtraction.AddressStatus.Valid).Count();
                AddressValid = $"Dirección valida {ValidAddress} ({Math.Round((100.0 * ValidAddress) / TotalDocumentsCount, 2)})%";
                int RelocatedAddress = Documents.Where(D => D.AddressStatus == FensaTo.AddressExtraction.AddressStatus.Relocated).Count();
                AddressRelocated = $"Dirección reubicada {RelocatedAddress} ({Math.Round((100.0 * RelocatedAddress) / TotalDocumentsCount, 2)})%";
                int InvalidAddress = Documents.Where(D => D.AddressStatus == FensaTo.AddressExtraction.AddressStatus.Invalid).Count();
                AddressInvalid = $"Dirección inválida {InvalidAddress} ({Math.Round((100.0 * InvalidAddress) / TotalDocumentsCount, 2)})%";
                int InvalidAddressSender = Documents.Where(D => D.AddressStatus == FensaTo.AddressExtraction.AddressStatus.InvalidSender).Count();
                AddressInvalidSender = $"Dirección inválida del sender {InvalidAddressSender} ({Math.Round((100.0 * InvalidAddressSender) / TotalDocumentsCount, 2)})%";
                int InvalidAddressRecipient = Documents.Where(D => D.AddressStatus == FensaTo.AddressExtraction.AddressStatus.InvalidRecipient).Count();
                AddressInvalidRecipient = $"Dirección inválida del recipient {InvalidAddressRecipient} ({Math.Round((100.0 * InvalidAddressRecipient) / TotalDocumentsCount, 2)})%";
                // Sum of the two separate counts above, not a separate status.
                int InvalidAddressRecSen = InvalidAddressSender + InvalidAddressRecipient;
                AddressInvalidRecSen = $"Dirección inválida Rec/Sen {InvalidAddressRecSen} ({Math.Round((100.0 * InvalidAddressRecSen) / TotalDocumentsCount, 2)})%";
                }

                // A null property name tells WPF bindings that all properties of this object have
                // changed.
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
            }
        }

        public string TotalDocuments { get; private set; }
        public string Completed { get; private set; }
        public string Failure { get; private set; }
        public string ETA { get; private set; }
        public string GoodCheckMask { get; private set; }
        public string GoodCheckMaskAfter { get; private set; }
        /// <summary>
        /// Dirección válida
        /// </summary>
        public string AddressValid { get; private set; }
        /// <summary>
        /// Dirección reubicada
        /// </summary>
        public string AddressRelocated { get; private set; }
        /// <summary>
        /// Dirección inválida
        /// </summary>
        public string AddressInvalid { get; private set; }
        /// <summary>
        /// Dirección inválida del sender
        /// </summary>
        public string AddressInvalidSender { get; private set; }
        /// <summary>
        /// Dirección inválida del recipient
        /// </summary>
        public string AddressInvalidRecipient { get; private set; }
        public string AddressInvalidRecSen { get; private set; }
        /// <summary>
        /// Built from the two already formatted strings, so it shows their full text, and it
        /// changes only when they are reassigned.
        /// </summary>
        public string AddressInvalidRecSenTt { get { return $"Se compone de los total del sender {AddressInvalidSender} y de los {AddressInvalidRecipient}"; } }

        public new event PropertyChangedEventHandler PropertyChanged;

        public void FillUp(string Path)
        {
            DirectoryInfo Folder = new DirectoryInfo(Path);
            // Only the top level of the folder is searched.
            foreach (FileInfo FI in Folder.GetFiles("*.tif"))
            {
                // The lock is taken per file rather than around the whole loop, so the background
                // refresh can run between additions.
                lock (Documents)
                    Documents.Add(new Document(FI.FullName));
            }
        }

        /// <summary>
        /// Runs synchronously during construction, so each file is validated before the constructor
        /// returns, and no progress appears until the end.
        /// </summary>
        public void Validate(string Path)
        {
            DirectoryInfo Folder = new DirectoryInfo(Path);
            FileInfo[] Files = Folder.GetFiles("*.tif");
            TotalDocuments = "Total de documentos " + Files.Length.ToString();
            foreach (FileInfo FI in Files)
            {
                Validator.Validate(FI.FullName);
            }
            Completed = "Total completado";
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        private void DataGrid_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (sender != null)
            {
                if (sender is DataGrid DG)
                {
                    if (DG.SelectedItems != null && DG.SelectedItems.Count == 1)
                    {
                        // Takes the Document from the row container's DataContext rather than from
                        // SelectedItem, and does nothing if that is not a Document.
                        if ((DG.ItemContainerGenerator.ContainerFromItem(DG.SelectedItem) as DataGridRow).DataContext is Document D)
                        {
                            // Hands the file path to the operating system to open.
                            System.Diagnostics.Process.Start(D.FilePath);
                        }
                    }
                }
            }
        }
    }
}
