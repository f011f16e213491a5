/*
 * Keeps a profile's list of stationery files in the view model's Stationeries collection, which is
 * also the DataContext the ListBox binds to. Paths picked in a multi-select open dialog or dropped
 * on the list both go through AddFiles, which skips paths already listed and extensions it does
 * not accept. A row whose item has IsSpecial set acts as the add command, by mouse or by Return or
 * Space. Dragging files over the list tints it, and a drop or a leave clears the tint.
 */
namespace BrewerUI.EditorPages
{
    using System;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using Microsoft.Win32;
    using System.IO;
    using System.Windows.Media;
    using System.Windows.Automation;
    using Localization;
    using System.Diagnostics;

    public partial class PageStationery : UserControl, ProfileEditor.IProfilePage
    {
        private ProfileSettingsStationeryViewModel VM;
        /// <summary>
        /// Passed by reference to Builder; UpdateHint shows the no-hint text while it is null.
        /// </summary>
        private ProxyFrameworkElement HintMessage;

        public PageStationery(ProfileSettingsStationeryViewModel ViewModel)
        {
            // DataContext is set before InitializeComponent so the XAML bindings resolve against
            // the view model as the tree is built.
            DataContext = ViewModel;
            VM = ViewModel;
            InitializeComponent();
            // Hands over UpdateHint as the callback that copies the hint content into
            // ProfileStationeryHint.
            ProxyFrameworkElement.Builder(ref HintMessage, Strings.PageStationery(), UpdateHint, true);
        }

        public string LocalizedTitle => VM.LocalizedTitle;

        private void UpdateHint()
        {
            if (HintMessage != null)
                ProfileStationeryHint.CustomContent = HintMessage.Content;
            else
                ProfileStationeryHint.CustomContent = Strings.PageStationery_NoHint();
        }

        /// <summary>
        /// Tells both the hint source and the view model whether the page is shown.
        /// </summary>
        private void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HintMessage.IsVisible = IsVisible;
            VM.SetVisibility(IsVisible);
        }

        private void ItemMouseUp(object sender, MouseButtonEventArgs e)
        {
            // Opens the selected file with the program the shell assigns to its type; does nothing
            // when no item is selected.
            if(VM.SelectedStationery != null)
                Process.Start(VM.SelectedStationery.File);
        }

        private void DeleteRow(object sender, RoutedEventArgs e)
        {
            if (VM.SelectedStationery != null)
                VM.Stationeries.Remove(VM.SelectedStationery);
        }

        /// <summary>
        /// A null array adds nothing. Paths are compared with ==, so matching is exact and
        /// case-sensitive: if files holds the same accepted path twice, the first copy is added and
        /// the inner loop then finds and skips the second. Each new item's Name is the file name
        /// without its folder.
        /// </summary>
        private void AddFiles(string[] files)
        {
            if (files == null) return;
            foreach (var FileName in files)
            {
                bool exists = false;
                foreach (var stationery in VM.Stationeries)
                {
                    if (stationery.File == FileName)
                    {
                        exists = true;
                        break;
                    }
                }
                if (exists)
                    continue;
                string Ext = System.IO.Path.GetExtension(FileName);
                // The extension is matched without regard to case against five strings from
                // Strings; a file that matches none of them is dropped without notice.
                if (Ext.Equals(Strings.PageStationery_Pdf(), StringComparison.InvariantCultureIgnoreCase) ||
                    Ext.Equals(Strings.PageStationery_Pdf2(), StringComparison.InvariantCultureIgnoreCase) ||
                    Ext.Equals(Strings.PageStationery_Tif(), StringComparison.InvariantCultureIgnoreCase) ||
                    Ext.Equals(Strings.PageStationery_Tiff(), StringComparison.InvariantCultureIgnoreCase) ||
                    Ext.Equals(Strings.PageStationery_Jpg(), StringComparison.InvariantCultureIgnoreCase))
                    VM.Stationeries.Add(new StationeryFile()
                    {
                        File = FileName,
                        Name = System.IO.Path.GetFileName(FileName)
                    });
            }
        }

        private void AddStationeryMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The transparent Border covers the whole row, so its DataContext is that row's
            // StationeryFile.
            StationeryFile SF = (sender as Border).DataContext as StationeryFile;
            if (SF != null && SF.IsSpecial)
            {
                AddStationery();
                e.Handled = true;
            }
        }

        private void AddStationery()
        {

            // The existence checks make the dialog refuse names that are not on disk, and
            // Multiselect lets several paths come back in FileNames.
            var dialog = new OpenFileDialog()
            {
                CheckFileExists = true,
                CheckPathExists = true,
                DereferenceLinks = true,
                Multiselect = true,
                Filter = Strings.PageStationeryNameFilter(),
                
            };

            // Read before the dialog opens so it can be restored if the dialog is cancelled.
            int sel = StationeryListBox.SelectedIndex;

            // Display OpenFileDialog by calling ShowDialog method 
            Nullable<bool> result = dialog.ShowDialog();

            // Only true means files were confirmed; false and null both take the cancel branch.
            if (result == true)
            {
                AddFiles(dialog.FileNames);
                VM.SelectedStationery = VM.Stationeries[VM.Stationeries.Count - 1];
                StationeryListBox.UnselectAll();
                StationeryListBox.SelectedIndex = StationeryListBox.Items.Count - 2;
            }
            else
            {
                if (sel != -1)
                    StationeryListBox.SelectedIndex = sel;
            }
        }
        private void DeleteMouseClick(object sender, RoutedEventArgs e)
        {

            // The delete button sits in the row template, so its DataContext is the row's item.
            StationeryFile SF = (sender as System.Windows.Controls.Button).DataContext as StationeryFile;
            VM.Stationeries.Remove(SF);
        }
        private void GridDrop(object sender, System.Windows.DragEventArgs e)
        {
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                int idx = VM.Stationeries.Count;
                AddFiles((string[])e.Data.GetData(System.Windows.DataFormats.FileDrop));
                if (VM.Stationeries.Count > idx)
                {
                    VM.SelectedStationery = VM.Stationeries[idx];
                    StationeryListBox.UnselectAll();
                    StationeryListBox.SelectedIndex = idx;
                }
            }
            // Runs after every drop, file list or not, to undo the highlight from GridDragOver.
            StationeryListBox.Background = Brushes.Transparent;
            ListBorder.BorderBrush = (SolidColorBrush)FindResource(Strings.PageStationery_OutlineLight());
        }
        private void GridDragOver(object sender, System.Windows.DragEventArgs e)
        {
            // Highlights only for a file list, the only data GridDrop adds.
            if (e.Data.GetDataPresent(System.Windows.DataFormats.FileDrop))
            {
                StationeryListBox.Background = (SolidColorBrush)FindResource(Strings.FloralWhite());
                ListBorder.BorderBrush = (SolidColorBrush)FindResource(Strings.Gray());
            }
        }

        private void GridDragLeave(object sender, System.Windows.DragEventArgs e)
        {
            StationeryListBox.Background = Brushes.Transparent;
            ListBorder.BorderBrush = Brushes.LightGray;
        }

        private void ListViewItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Keyboard counterpart of AddStationeryMouseDown; marking the key handled keeps the
            // ListBox from also acting on it.
            if (e.Key==Key.Return || e.Key==Key.Space)
            { 
                ListBoxItem lvi = sender as ListBoxItem;
                if (lvi != null)
                {
                    StationeryFile SF = lvi.DataContext as StationeryFile;
                    if (SF != null && SF.IsSpecial)
                    {
                        AddStationery();
                        e.Handled = true;
                    }
                }
            }
        }
    }
}
