/*
 * Keeps a list of attachment files that the user adds by a file dialog or by dropping files, shown
 * as a grid or, while empty, as a drop zone. Both input paths feed AddFiles, which skips folders
 * and already listed paths and appends to the bound Attachments collection. The property callback
 * fires only when a new collection is assigned, so every handler that adds or removes entries
 * calls UpdateVisibility itself. Row actions open a file, reveal it in Explorer or remove it.
 */
namespace BrewerUI {
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using Microsoft.Win32;
    using System.IO;
    using System.Diagnostics;
    using System.Windows.Input;
    using System;
    using System.Windows.Media;


     public partial class MyAttachmentsBlock : UserControl {
        public MyAttachmentsBlock() {
            this.InitializeComponent();
            // Pointing the grid at the control itself lets its ItemsSource read this Attachments
            // property, while the control's own DataContext stays the outer view model that
            // AddFiles casts to ViewModelBase.
            this.AttachmentsDataGrid.DataContext = this;
        }

        public static readonly DependencyProperty AttachmentsProperty = 
            DependencyProperty.Register("Attachments",  typeof(ObservableCollection<Attachment>), typeof(MyAttachmentsBlock), new FrameworkPropertyMetadata(OnFirstPropertyChanged));

        /// <summary>
        /// When true, AddFileClick limits the dialog to the types listed there; a change also
        /// re-runs UpdateVisibility through the shared callback.
        /// </summary>
        public static readonly DependencyProperty XRechnungUsedProperty = 
            DependencyProperty.Register("XRechnungUsed", typeof(bool), typeof(MyAttachmentsBlock), new FrameworkPropertyMetadata(OnFirstPropertyChanged));

        public ObservableCollection<Attachment> Attachments { 
            get { return (ObservableCollection<Attachment>)this.GetValue(MyAttachmentsBlock.AttachmentsProperty); }
            set { SetValue(AttachmentsProperty, value); }
        }

        public bool XRechnungUsed { 
            get { return (bool)this.GetValue(MyAttachmentsBlock.XRechnungUsedProperty); }
            set { SetValue(XRechnungUsedProperty, value);  }
        }

        private static void OnFirstPropertyChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e) {
            MyAttachmentsBlock attachmentsBlock = sender as MyAttachmentsBlock;
            if (attachmentsBlock != null) {
                attachmentsBlock.UpdateVisibility();
            }
        }

        /// <summary>
        /// Shows the grid for one or more entries and the framed drop zone for none, including
        /// while Attachments is not set.
        /// </summary>
        public void UpdateVisibility() {
            if (this.Attachments != null && Enumerable.Count(this.Attachments) > 0) {
                this.AttachmentsDataGrid.Visibility = Visibility.Visible;
                this.DragAndDropGrid.Visibility = Visibility.Hidden;
                this.DragAndDropBorder.BorderThickness = new Thickness(0);
            } else {
                this.AttachmentsDataGrid.Visibility = Visibility.Hidden;
                this.DragAndDropGrid.Visibility = Visibility.Visible;
                this.DragAndDropBorder.BorderThickness = new Thickness(3);
            }
        }

        private void AddFileClick(object sender, RoutedEventArgs e) {
            OpenFileDialog dialog = new OpenFileDialog {
                CheckFileExists = true,
                CheckPathExists = true,
                DereferenceLinks = true,
                Multiselect = true,
                Filter = ((string)Localization.PublicVoidProxyElements.Peek("MyAttachmentsBlockAllFiles")) + " (*.*)|*.*"
            };

            // Filter strings are label|pattern pairs; with XRechnungUsed the all-files filter is
            // replaced by four entries, and the dialog preselects the first, PDF.
            string s;
            if (this.XRechnungUsed) {
                s = "PDF (*.pdf)| *.pdf";
                s += "|Image formats (*.jpeg, *.jpg, *.png) |*.jpg;*.jpeg;*.png";
                s += "|Spread Sheets (*.csv, *.ods, *.xlsx) |*.csv;*.ods;*.xlsx";
                s += "|XRechnung file formats (*.pdf, *.jpeg, *.jpg, *.png, *.csv, *.ods, *.xlsx) |*.pdf;*.jpg;*.jpeg;*.png;*.csv;*.ods;*.xlsx";
                dialog.Filter = s;
            } 
            

            if (dialog.ShowDialog() == true) {
                this.AddFiles(dialog.FileNames);
            }

            this.UpdateVisibility();
        }

        /// <summary>
        /// Duplicates are matched by exact, case-sensitive path text, so with C:\docs\a.pdf listed,
        /// dropping a.pdf and b.pdf from that folder adds only b.pdf; dropped folders are skipped,
        /// not expanded.
        /// </summary>
        private void AddFiles(string[] files) {
            if (files == null) {
                return;
            }

            foreach (string path in files) {
                if (!File.GetAttributes(path).HasFlag(FileAttributes.Directory)) {
                    bool add = true;
                    foreach (Attachment att in this.Attachments) {
                        if (att.File == path) {
                            add = false;
                            break;
                        }
                    }

                    if (add) {
                        // The grid updates from the collection's change event; the outer view
                        // model is then told to re-read all its properties.
                        this.Attachments.Add(new Attachment() { File = path });
                        (this.DataContext as ViewModelBase).NotifyAllPropertiesHaveChanged();
                    }
                }
            }
        }

        private void RemoveClick(object sender, RoutedEventArgs e) {
            Attachment att = (sender as Button).DataContext as Attachment;
            this.Attachments.Remove(att);
            this.UpdateVisibility();
        }

        /// <summary>
        /// Wired to both the drop zone and the grid, so files can be added in either state; the
        /// drag highlight is cleared even if no files came.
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

        private void GridDragOver(object sender, DragEventArgs e) {
            if (e.Data.GetDataPresent(DataFormats.FileDrop)) {
                this.DragAndDropGrid.Background = (SolidColorBrush)this.FindResource("AccentColorBrush5");
                this.DragAndDropRectangle.Stroke = (SolidColorBrush)this.FindResource("AccentColorBrush");
            }
        }

        private void GridDragLeave(object sender, DragEventArgs e) {
            this.DragAndDropGrid.Background = Brushes.Transparent;
            this.DragAndDropRectangle.Stroke = Brushes.LightGray;
        }

        private void MenuOpenClick(object sender, RoutedEventArgs e) {
            // Shared by the file name's MouseUp and the Open menu item, whose DataContext is the
            // row's Attachment; a right-button release is ignored so opening the context menu
            // doesn't also open the file.
            if (sender == null || e == null || ((e as MouseButtonEventArgs) != null && (e as MouseButtonEventArgs).ChangedButton == MouseButton.Right)) {
                return;
            }
            
            Attachment att = (sender as FrameworkElement).DataContext as Attachment;
            try {
                // Opens the file with its associated program; any failure, such as a deleted file,
                // is dropped silently.
                Process.Start(att.File);
            } catch (Exception) { }
        }

        private void MenuOpenInExplorer(object sender, RoutedEventArgs e) {
            if (sender == null) {
                return;
            }
            
            Attachment att = (sender as MenuItem).DataContext as Attachment;
            try {
                // The /select, switch opens the containing folder with the file highlighted; the
                // quotes keep a path with spaces as one argument.
                Process.Start("explorer.exe", "/select, \"" + att.File + "\"");
            } catch (Exception) { }
        }
    }
}
