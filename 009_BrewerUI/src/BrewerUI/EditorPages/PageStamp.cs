/*
 * Code-behind for the stamp library page, a list of stamp thumbnails with one special item drawn
 * as a plus cell for adding stamps. Loading draws any missing thumbnails, and edit, delete, select
 * and add all work through the view model's Stamps, SelectedStamp, EditStamp and NewStamp. An edit
 * can be undone: the stamp's values are copied before the edit dialog and written back when
 * EditStamp reports false.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Controls;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Interaction logic for PageStamp.xaml
    /// </summary>
    public partial class PageStamp : UserControl, IProfilePage
    {
        public PageStamp(ProfileSettingsStampViewModel ViewModel)
        {
            DataContext = ViewModel;
            VM = ViewModel;
            InitializeComponent();
        }

        /// INTERFACE: IProfilePage ////////////////////////////////////////////

        public string LocalizedTitle
        {
            get { return VM.LocalizedTitle; }
        }
        /// Internal/Private ///////////////////////////////////////////////////

        private void ProfileStampLoaded(object sender, RoutedEventArgs e)
        {
            // Thumbnails are drawn only for stamps whose Image is still null, so stamps that are
            // already drawn are not redrawn on each load.
            foreach (Stamp Stamp in VM.Stamps)
            {
                if (Stamp.Image == null)
                {
                    Stamp.DrawThumbnail();
                }
            }
        }

        /// <summary>
        /// A double click also reaches this method, with a null event that is never read; in both
        /// cases the button's DataContext is the stamp.
        /// </summary>
        private async void EditCLick(object sender, RoutedEventArgs e)
        {
            Stamp Stamp = (sender as Button).DataContext as Stamp;

            if (Stamp != null)
            {
                // The backup takes nine values, and exactly these nine are restored below when
                // EditStamp returns false; a value left out of both lists is not restored.
                Stamp BackupStamp = new Stamp();
                BackupStamp.BeginUpdate();
                BackupStamp.Font.Color = Stamp.Font.Color;
                BackupStamp.Font.Family = Stamp.Font.Family;
                BackupStamp.Font.Size = Stamp.Font.Size;
                BackupStamp.Font.Style = Stamp.Font.Style;
                BackupStamp.Opacity = Stamp.Opacity;
                BackupStamp.Text = Stamp.Text;
                BackupStamp.Position = Stamp.Position;
                BackupStamp.Orientation = Stamp.Orientation;
                BackupStamp.ZLevel = Stamp.ZLevel;
                BackupStamp.EndUpdate();

                if (! await VM.EditStamp(Stamp))
                {
                    Stamp.BeginUpdate();
                    Stamp.Font.Color = BackupStamp.Font.Color;
                    Stamp.Font.Family = BackupStamp.Font.Family;
                    Stamp.Font.Size = BackupStamp.Font.Size;
                    Stamp.Font.Style = BackupStamp.Font.Style;
                    Stamp.Opacity = BackupStamp.Opacity;
                    Stamp.Text = BackupStamp.Text;
                    Stamp.Position = BackupStamp.Position;
                    Stamp.Orientation = BackupStamp.Orientation;
                    Stamp.ZLevel = BackupStamp.ZLevel;
                    Stamp.EndUpdate();
                }
            }
        }

        /// Delete stamp
        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            Stamp StampToDelete = (sender as Button).DataContext as Stamp;
            // The selection is cleared before the removal, so SelectedStamp never points at a
            // removed stamp.
            if (StampToDelete == VM.SelectedStamp)
            {
                VM.SelectedStamp = null;
            }

            VM.Stamps.Remove(StampToDelete);

            // Example: three items before the delete leave two, and the first item becomes
            // selected; two items leave one, and the page is set inactive instead.
            if (VM.Stamps.Count > 1)
            {
                
                VM.SelectedStamp = VM.Stamps[0]; // set first stamp to be shown in the preview panel, under the group of thumbnails
            }
            else
            {
                VM.IsActive = false;
            }
        }

        private void ThumbnailDoubleClick(object sender, MouseButtonEventArgs e)
        {
            EditCLick(sender, null);
        }

        private void ThumbnailClick(object sender, RoutedEventArgs e)
        {
            Button SelectedThumbnail = sender as Button;
            if (SelectedThumbnail != null)
            {
                Stamp SelectedStamp = SelectedThumbnail.DataContext as Stamp;
                if (SelectedStamp != null)
                {
                    VM.SelectedStamp = SelectedStamp;
                }
            }
        }

        private void TheBorderAdd_MouseDown(object sender, MouseButtonEventArgs e)
        {
            VM.NewStamp();
        }

        private void TheBorderAdd_KeyDown(Object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                VM.NewStamp();
            }
        }

        /// <summary>
        /// Enter or Space on the special item adds a stamp; the same keys on ordinary items are
        /// ignored here.
        /// </summary>
        private void ListViewItem_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Enter || e.Key == Key.Space)
            {
                ListBoxItem item = sender as ListBoxItem;
                if( item != null && (item.DataContext as Stamp).IsSpecial)
                    VM.NewStamp();
            }

        }
        /////////////////////////////////////////////////////////////////////////

        ProfileSettingsStampViewModel VM;
    }
}
