/*
 * Drives the profile editor's save page, whose destination and format settings live in a
 * WorkflowSaveViewModel bound as DataContext. Checking, or hovering over, a destination or format
 * radio button goes through SetZIndexCheck or SetZIndexMouseEvent into BringTo, which restacks the
 * buttons so checked or hovered ones sit on top. Checking PDF, PDF/A or PDF/UA runs
 * CheckPDFVersionValidity, and PDF/A first forces full font embedding. That method compares the
 * model's PdfVersion with the last value it handled, and when UseTiff is false it lets
 * DependencyHandler either apply a best-matching version or write one back.
 */
using BrewerUI.EditorPages;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;
using MahApps.Metro.Controls;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI
{
    /// <summary>
    /// Interaktionslogik für ProfileSave.xaml
    /// </summary>
    public partial class ProfileSave : UserControl
    {
        /// <summary>
        /// Kept so the dependency checks can read and write settings after construction.
        /// </summary>
        SettingsModel model_;
        WorkflowSaveViewModel VM;
        /// <summary>
        /// Starts at default(PdfVersion), so the first version check is skipped only if the model
        /// already holds that value.
        /// </summary>
        PdfVersion PreviousVersion;

        public ProfileSave(SettingsModel model)
        {
            model_ = model;
            VM = new WorkflowSaveViewModel(model, null);
            this.DataContext = VM;

            InitializeComponent();

            // MacroBlock is created by InitializeComponent, so it can only be set up after it.
            MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.SaveFile, model.Connector);
        }


        #region Handling UI Reactions on Clicks (XAML)

        void BringToFront(RadioButton Element) { BringTo(Element, 1); }
        void BringToBack(RadioButton Element) { BringTo(Element, 0); }

        /// <summary>
        /// Puts every checked button at z-index 1 and every unchecked one at 0, then gives Element
        /// 1 if checked, else Index. For example, hovering an unchecked SaveDocuments calls
        /// BringTo(SaveDocuments, 1) and lifts it to 1. Leaving calls it with Index 0 and drops it
        /// back to 0. Each named button is null-checked, since a handler can run before all named
        /// elements have been assigned.
        /// </summary>
        void BringTo(RadioButton Element, int Index)
        {
            if (SaveDesktop != null)
                System.Windows.Controls.Panel.SetZIndex(SaveDesktop, SaveDesktop.IsChecked == true ? 1 : 0);
            if (SaveDocuments != null)
                System.Windows.Controls.Panel.SetZIndex(SaveDocuments, SaveDocuments.IsChecked == true ? 1 : 0);
            if (SaveLast != null)
                System.Windows.Controls.Panel.SetZIndex(SaveLast, SaveLast.IsChecked == true ? 1 : 0);
            if (SaveOther != null)
                System.Windows.Controls.Panel.SetZIndex(SaveOther, SaveOther.IsChecked == true ? 1 : 0);
            if (FormatPDF != null)
                System.Windows.Controls.Panel.SetZIndex(FormatPDF, FormatPDF.IsChecked == true ? 1 : 0);
            if (FormatPDFArchive != null)
                System.Windows.Controls.Panel.SetZIndex(FormatPDFArchive, FormatPDFArchive.IsChecked == true ? 1 : 0);
            if (FormatPDFUA != null)
                System.Windows.Controls.Panel.SetZIndex(FormatPDFUA, FormatPDFUA.IsChecked == true ? 1 : 0);
            if (FormatTIFF != null)
                System.Windows.Controls.Panel.SetZIndex(FormatTIFF, FormatTIFF.IsChecked == true ? 1 : 0);
            if (Element != null)
                System.Windows.Controls.Panel.SetZIndex(Element, Element.IsChecked == true ? 1 : Index);
        }

        /// <summary>
        /// An unchecked element goes to the back with Index 0. A checked one gets 1 whichever
        /// branch runs, because BringTo favors IsChecked.
        /// </summary>
        void SetZIndexCheck(RadioButton Element)
        {
            if (Element.IsChecked == true)
            { BringToFront(Element); return; }
            else
            { BringToBack(Element); return; }
        }

        /// <summary>
        /// Only MouseEnter and MouseLeave change the stacking; any other routed event is ignored.
        /// </summary>
        void SetZIndexMouseEvent(RadioButton Element, System.Windows.RoutedEvent Event)
        {
            if (Event == System.Windows.Controls.Control.MouseEnterEvent)
            { BringToFront(Element); }
            if (Event == System.Windows.Controls.Control.MouseLeaveEvent)
            { BringToBack(Element); }
        }

        #region SaveDestinations
        private void SaveDesktopCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(SaveDesktop);
        }
        private void SaveDesktopMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(SaveDesktop, e.RoutedEvent);
        }

        private void SaveDocumentsCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(SaveDocuments);
        }
        private void SaveDocumentsMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(SaveDocuments, e.RoutedEvent);
        }


        private void SaveLastMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(SaveLast, e.RoutedEvent);
        }

        private void SaveLastChecked(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(SaveLast);
        }

        private void SaveOther_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(SaveOther, e.RoutedEvent);
        }
        private void SaveOtherCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(SaveOther);
        }
        #endregion

        #region PDFFormat

        private void FormatPDFMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(FormatPDF, e.RoutedEvent);
        }
        private void FormatPDFCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(FormatPDF);

            //special handling for settings dependencies
            if (FormatPDF.IsChecked == true)
                CheckPDFVersionValidity();
        }

        private void FormatPDFArchiveMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(FormatPDFArchive, e.RoutedEvent);
        }
        private void FormatPDFArchiveCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(FormatPDFArchive);

            //special handling for settings dependencies
            if (FormatPDFArchive.IsChecked == true)
            {
                // Font embedding is set to All before the version check, so that check sees the
                // updated font setting.
                CheckFont();
                CheckPDFVersionValidity();
            }
        }

        private void CheckFont()
        {
            // The property is written only when it differs, which avoids a redundant set when
            // fonts are already fully embedded.
            if (model_.GetProperty("FontsEmbedded").asEnum<FontEmbedding>() != FontEmbedding.All)
                model_.SetProperty<FontEmbedding>("FontsEmbedded", FontEmbedding.All);
        }

        private void FormatPDFUAMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(FormatPDFUA, e.RoutedEvent);
        }
        private void FormatPDFUACheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(FormatPDFUA);

            //special handling for settings dependencies
            if (FormatPDFUA.IsChecked == true)
                CheckPDFVersionValidity();
        }

        private void FormatTIFFMouseEvent(object sender, System.Windows.Input.MouseEventArgs e)
        {
            SetZIndexMouseEvent(FormatTIFF, e.RoutedEvent);
        }
        private void FormatTIFFCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(FormatTIFF);
        }
        #endregion

        private void ProfileSaveTitle_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {

        }

        private void FormatPDFArchiveClick(object sender, RoutedEventArgs e)
        {
            // Clicking the PDF/A option opens its combo box so a sub-variant can be chosen right
            // away.
            FormatPDFArchiveCombo.IsDropDownOpen = true;
        }

        private void FormatPDF_Click(object sender, RoutedEventArgs e)
        {
            FormatPDFCombo.IsDropDownOpen = true;
        }

        private void SaveOther_Click(object sender, RoutedEventArgs e)
        {
            // The folder picker opens only when a custom save location is selected.
            if (VM.SaveLocationCustom)
            {
                using (var dialog = new System.Windows.Forms.FolderBrowserDialog())
                {
                    string path = VM.DestinationDirectory;
                    // A stored directory that is empty or no longer exists falls back to the
                    // user's Personal (My Documents) folder as the starting path.
                    if (String.IsNullOrEmpty(path) || !Directory.Exists(path))
                        path = System.Environment.GetFolderPath(System.Environment.SpecialFolder.Personal);
                    dialog.SelectedPath = path;
                    // Cancelling the dialog or returning a blank path leaves DestinationDirectory
                    // unchanged.
                    if (dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK && !String.IsNullOrWhiteSpace(dialog.SelectedPath))
                        VM.DestinationDirectory = dialog.SelectedPath;
                }
            }
        }
        #endregion

        #region Dependency Handling

        private void CheckPDFVersionValidity()
        {
            PdfVersion pdfVersion = model_.GetProperty("PdfVersion").asEnum<PdfVersion>();

            // Repeated checks with an unchanged version, for example switching between PDF and
            // PDF/UA, skip the dialog.
            if (PreviousVersion == pdfVersion) //no dependency handling if nothing changed
                return;

            // Recorded before the handler runs, so any later call that sees the same version
            // returns early.
            PreviousVersion = pdfVersion;

            //check if UseTiff
            if (!(bool)model_.GetProperty("UseTiff"))
            {
                // The first callback applies the best-matching version the handler offers, and the
                // second writes PreviousVersion back. Both write straight to model_, so
                // NotifyAllPropertiesHaveChanged makes the bindings read the model again.
                DependencyHandler.HandleDependency(Window.GetWindow(this) as MetroWindow, model_,
                                                   (PdfVersion BestMatch) =>
                   {
                       model_.SetProperty("PdfVersion", BestMatch);
                       VM.NotifyAllPropertiesHaveChanged();
                   },
                                                   () =>
                            {
                                model_.SetProperty("PdfVersion", PreviousVersion);
                                VM.NotifyAllPropertiesHaveChanged();
                            },
                                                   DependencyHandler.All,
                                                   false);

            }
        }

        #endregion
    }
}
