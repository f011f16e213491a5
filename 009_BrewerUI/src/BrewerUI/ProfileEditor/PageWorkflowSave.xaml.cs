/*
 * Drives the save-location page. The checkbox, overwrite combo and file-name text bind to
 * WorkflowSaveViewModel, and this code-behind handles what binding cannot. The four radio buttons
 * overlap, so hover and uncheck events reorder their z-index to keep the checked or hovered one on
 * top. The custom-location choice opens a folder picker that writes the folder back to the view
 * model, and clicking the file name sends the view model to the name page.
 */
using BrewerUI.Properties;
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Input;
using System.Windows.Media;

namespace BrewerUI.ProfileEditor {
    /// <summary>
    /// Interaction logic for PageWorkflowSave.xaml
    /// </summary>
    public partial class PageWorkflowSave : UserControl, IProfilePage {
        private WorkflowSaveViewModel VM;

        /// <summary>
        /// DataContext is set before InitializeComponent so the XAML bindings resolve against this
        /// view model as the elements are built.
        /// </summary>
        public PageWorkflowSave(WorkflowSaveViewModel VM) {
            DataContext = VM;

            this.VM = VM;

            InitializeComponent();

            // This runs after InitializeComponent because MacroBlock is a named element that only
            // exists once the XAML has loaded.
            MacroBlock.SetupPredefinedMacroBlock(MyMacroBlockType.SaveFile, VM.Model.Connector);
        }

        private void BringToFront(RadioButton Element) => BringTo(Element, 1);

        private void BringToBack(RadioButton Element) => BringTo(Element, 0);

        /// <summary>
        /// Every radio button is first reset to 1 if checked and 0 otherwise. Element alone then
        /// gets Index unless it is checked, so a checked button always stays at 1. Example:
        /// hovering Documents while Desktop is checked puts both at 1, and leaving Documents drops
        /// it back to 0.
        /// </summary>
        private void BringTo(RadioButton Element, int Index) {
            if (ProfileSavingDesktop != null) { Panel.SetZIndex(ProfileSavingDesktop, ProfileSavingDesktop.IsChecked == true ? 1 : 0); }
            if (ProfileSavingDocument != null) { Panel.SetZIndex(ProfileSavingDocument, ProfileSavingDocument.IsChecked == true ? 1 : 0); }
            if (ProfileSavingLastUsed != null) { Panel.SetZIndex(ProfileSavingLastUsed, ProfileSavingLastUsed.IsChecked == true ? 1 : 0); }
            if (ProfileSavingOther != null) { Panel.SetZIndex(ProfileSavingOther, ProfileSavingOther.IsChecked == true ? 1 : 0); }
            if (Element != null) { Panel.SetZIndex(Element, (Element.IsChecked == true ? 1 : Index)); }
        }

        /// <summary>
        /// This is wired to the Unchecked events, so IsChecked is false by then and the button
        /// drops to 0.
        /// </summary>
        private void SetZIndexCheck(RadioButton Element) {
            if (Element.IsChecked == true) {
                BringToFront(Element);
            } else {
                BringToBack(Element);
            }
        }

        /// <summary>
        /// Routed events other than MouseEnter and MouseLeave leave the order unchanged.
        /// SaveOther_MouseEnter relies on this test, since it handles both events for the Other
        /// button.
        /// </summary>
        private void SetZIndexMouseEvent(RadioButton Element, RoutedEvent Event) {
            if (Event == UIElement.MouseEnterEvent) {
                BringToFront(Element);
            }
            if (Event == UIElement.MouseLeaveEvent) {
                BringToBack(Element);
            }
        }

        private void SaveDesktopCheck(object sender, RoutedEventArgs e) => SetZIndexCheck(ProfileSavingDesktop);

        private void SaveDesktopMouseEvent(object sender, MouseEventArgs e) => SetZIndexMouseEvent(ProfileSavingDesktop, e.RoutedEvent);

        private void SaveDocumentsCheck(object sender, RoutedEventArgs e) => SetZIndexCheck(ProfileSavingDocument);

        private void SaveDocumentsMouseEvent(object sender, MouseEventArgs e) => SetZIndexMouseEvent(ProfileSavingDocument, e.RoutedEvent);

        private void SaveLastMouseEvent(object sender, MouseEventArgs e) => SetZIndexMouseEvent(ProfileSavingLastUsed, e.RoutedEvent);

        private void SaveLastChecked(object sender, RoutedEventArgs e) => SetZIndexCheck(ProfileSavingLastUsed);

        private void SaveOther_MouseEnter(object sender, MouseEventArgs e) => SetZIndexMouseEvent(ProfileSavingOther, e.RoutedEvent);

        private void SaveOtherCheck(object sender, RoutedEventArgs e) => SetZIndexCheck(ProfileSavingOther);

        private void ProfileSaveTitle_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {
        }

        /// <summary>
        /// This acts only when the custom location is chosen. The picker opens at the stored
        /// folder, or at the Personal folder when that folder is empty or gone. On cancel or a
        /// blank path, that starting folder is written back, so a missing stored folder is still
        /// replaced.
        /// </summary>
        private void SaveOther_Click(object sender, RoutedEventArgs e) {
            if (VM.SaveLocationCustom) {
                Utils.FolderBrowser dlg = new Utils.FolderBrowser();

                string ExistingFolder = VM.DestinationDirectory;

                if (string.IsNullOrEmpty(ExistingFolder) || !Directory.Exists(ExistingFolder)) {
                    ExistingFolder = Environment.GetFolderPath(Environment.SpecialFolder.Personal);
                }

                dlg.SelectedPath = ExistingFolder;

                var result = dlg.ShowDialog(Window.GetWindow(this));

                if (result == true && !String.IsNullOrWhiteSpace(dlg.SelectedPath)) {
                    VM.DestinationDirectory = dlg.SelectedPath;
                } else {
                    VM.DestinationDirectory = ExistingFolder;
                }
            }
        }

        /// <summary>
        /// Bound to MouseUp on the file-name run, which makes that run act as a link to the name
        /// page.
        /// </summary>
        private void NavigateToNameView(object sender, MouseButtonEventArgs e) {
            VM.GoToNameView();
        }

        /// <summary>
        /// Hover colouring for the file-name run uses brushes looked up in this control's resources
        /// by keys from settings. Senders that are not a Run are ignored.
        /// </summary>
        private void LinkMouseEnter(object sender, MouseEventArgs e) {
            Run Link = sender as Run;

            if (Link != null) {
                Link.Foreground = Resources[Settings.Default.BrushForeground_Over] as SolidColorBrush;
            }
        }

        private void LinkMouseLeave(object sender, MouseEventArgs e) {
            Run Link = sender as Run;

            if (Link != null) {
                Link.Foreground = Resources[Settings.Default.BrushForeground] as SolidColorBrush;
            }
        }

        public string LocalizedTitle { get { return VM.LocalizedTitle; } }
    }
}
