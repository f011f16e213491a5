/*
 * Keeps the list of documents to merge, each a FileMerge entry, which the user adds by a file
 * dialog or by dropping files; the grid shows the list, and a drop zone replaces it while the list
 * is empty or unset. Dialog and drop both go through AddFiles, which skips folders and already
 * listed paths and accepts only five PDF and image extensions. Handlers that add or remove entries
 * call UpdateVisibility themselves because the property callback reacts only to a newly assigned
 * collection.
 */
namespace BrewerUI {
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Shapes;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Input;
    using System;
    using System.Windows.Media;

     public partial class MyCoverFooterBlock : UserControl {
        public MyCoverFooterBlock() {
            this.InitializeComponent();
            this.AttachmentsDataGrid.DataContext = this;
            // Runs before any collection is bound, when Attachments is still null, so the control
            // starts on the drop zone.
            this.UpdateVisibility();
        }

        public static readonly DependencyProperty AttachmentsProperty = 
            DependencyProperty.Register("Attachments", typeof(ObservableCollection<FileMerge>), typeof(MyCoverFooterBlock), new FrameworkPropertyMetadata(OnFirstPropertyChanged));

        public ObservableCollection<FileMerge> Attachments {
            get { return (ObservableCollection<FileMerge>)this.GetValue(MyCoverFooterBlock.AttachmentsProperty); }
            set { this.SetValue(MyCoverFooterBlock.AttachmentsProperty, value); }
        }

        private static void OnFirstPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            MyCoverFooterBlock attachmentsBlock = sender as MyCoverFooterBlock;
            if (attachmentsBlock != null) {
                attachmentsBlock.UpdateVisibility();
            }
        }

        public void UpdateVisibility() {
            // The null test covers the constructor call and a binding that clears the property.
            if (this.Attachments != null && Enumerable.Count(this.Attachments) > 0) {
                AttachmentsDataGrid.Visibility = Visibility.Visible;
                DragAndDropGrid.Visibility = Visibility.Hidden;
                DragAndDropBorder.BorderThickness = new Thickness(0);
            } else {
                AttachmentsDataGrid.Visibility = Visibility.Hidden;
                DragAndDropGrid.Visibility = Visibility.Visible;
                DragAndDropBorder.BorderThickness = new Thickness(3);
            }
        }

        private void AddFileClick(object sender, RoutedEventArgs e) {
            // The dialog lists the same five extensions that AddFiles accepts; dropped files of
            // other types are filtered out there instead.
            OpenFileDialog dialog = new OpenFileDialog {
                CheckFileExists = true,
                CheckPathExists = true,
                DereferenceLinks = true,
                Multiselect = true,
                Filter = ((string)Localization.PublicVoidProxyElements.Peek("ProfileSavingDocument")) + " (*.pdf;*.tif;*.png;*.bmp;*.jpg)|*.pdf;*.tif;*.png;*.bmp;*.jpg"
            };
            
            if (dialog.ShowDialog() == true) {
                this.AddFiles(dialog.FileNames);
            }

            this.UpdateVisibility();
        }


        private void AddFiles(string[] files) {
            if (files == null) {
                return;
            }

            foreach (string path in files) {
                if (!File.GetAttributes(path).HasFlag(FileAttributes.Directory)) {
                    bool add = true;
                    foreach (FileMerge att in this.Attachments) {
                        if (att.File == path) {
                            add = false;
                            break;
                        }
                    }

                    if (add) {
                        // The extension is lower-cased, so Scan.JPG passes as .jpg, but the list
                        // is exact: .jpeg and .tiff files are left out without notice. The view
                        // model notification below runs for every new path, including one the
                        // check rejected.
                        string extension = System.IO.Path.GetExtension(path).ToLower();
                        if (extension == ".pdf" || extension == ".png" || extension == ".bmp" || extension == ".jpg" || extension == ".tif") {
                            this.Attachments.Add(new FileMerge() { File = path });
                        }
                        (this.DataContext as ViewModelBase).NotifyAllPropertiesHaveChanged();
                    }
                }
            }
        }

        private void RemoveClick(object sender, RoutedEventArgs e) {
            // The row template's button carries that row's FileMerge as DataContext; removal
            // updates the grid through the collection.
            FileMerge att = (sender as Button).DataContext as FileMerge;
            this.Attachments.Remove(att);
            this.UpdateVisibility();
        }

        /// <summary>
        /// Wired to both the drop zone and the grid, so drops work in either state; the highlight
        /// is reset even if no files came.
        /// </summary>
        private void GridDrop(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                this.AddFiles(files);
            }

            this.DragAndDropGrid.Background = Brushes.Transparent;
            this.DragAndDropRectangle.Stroke = Brushes.LightGray;
            
            this.UpdateVisibility();
        }

        /// <summary>
        /// Uses the theme's accent brushes only for file drags; Drop and DragLeave restore the XAML
        /// defaults.
        /// </summary>
        private void GridDragOver(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                this.DragAndDropGrid.Background = (SolidColorBrush)this.FindResource("AccentColorBrush5");
                this.DragAndDropRectangle.Stroke = (SolidColorBrush)this.FindResource("AccentColorBrush");
            }
        }

        private void GridDragLeave(object sender, DragEventArgs e) {
            DragAndDropGrid.Background = Brushes.Transparent;
            this.DragAndDropRectangle.Stroke = Brushes.LightGray;
        }

        private void MenuOpenClick(object sender, RoutedEventArgs e) {
            // A right-button release on the file name is ignored so right-clicking for the context
            // menu doesn't also open the file; the Open menu item reaches here with plain
            // RoutedEventArgs.
            if (sender == null || e == null || ((e as MouseButtonEventArgs) != null && (e as MouseButtonEventArgs).ChangedButton == MouseButton.Right)) {
                return;
            }
            
            FileMerge att = (sender as FrameworkElement).DataContext as FileMerge;
            try {
                // Opens the file with its associated program; failures are ignored so the control
                // stays usable.
                Process.Start(att.File);
            } catch (Exception) { }
        }

        private void MenuOpenInExplorer(object sender, RoutedEventArgs e) {
            if (sender == null) {
                return;
            }
            
            FileMerge att = (sender as MenuItem).DataContext as FileMerge;
            try {
                // Explorer's /select, switch opens the folder with the file highlighted; quotes
                // keep spaces inside one argument.
                Process.Start("explorer.exe", "/select, \"" + att.File + "\"");
            } catch (Exception) { }
        }
    }
}
