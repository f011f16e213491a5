/*
 * Drives the stamp page, whose list box shows the view model's Stamps collection. Handlers on
 * stamp images edit or delete a stamp, and a click on the special entry creates a new one in a
 * StampEditor window. WindowHelper is non-null while an editor is open, which blocks further edit
 * and add clicks. Thumbnails are drawn on load and after a new stamp is added.
 */
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;
using BrewerUI.EditorPages;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;
using MahApps.Metro.Controls;

namespace BrewerUI
{
    /// <summary>
    /// Interaktionslogik für ProfileStamp.xaml
    /// </summary>
    public partial class ProfileStamp : UserControl
    {
        ProfileSettingsStampViewModel VM;
        UIHelper.ShowAndWaitHelper WindowHelper;
        public ProfileStamp(SettingsModel model)
        {
            VM = new ProfileSettingsStampViewModel(model, new NavigatorHelper());
            this.DataContext = VM;

            InitializeComponent();
        }

        private void EditMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Ignores the click while another editor window is open.
            if (WindowHelper != null) return;

            Stamp stamp = ((Image)sender).DataContext as Stamp;
            if (stamp != null)
            {
                // StampEditor works on the stamp in place, so every edited field is copied first
                // so it can be restored.
                Stamp oldStamp = new Stamp();
                oldStamp.Font.Color = stamp.Font.Color;
                oldStamp.Font.Family = stamp.Font.Family;
                oldStamp.Font.Size = stamp.Font.Size;
                oldStamp.Font.Style = stamp.Font.Style;
                oldStamp.Opacity = stamp.Opacity;
                oldStamp.Text = stamp.Text;
                oldStamp.Position = stamp.Position;
                oldStamp.Orientation = stamp.Orientation;
                oldStamp.ZLevel = stamp.ZLevel;

                StampEditor sE = new StampEditor(ref stamp);
                sE.Owner = Window.GetWindow(this);

                WindowHelper = new UIHelper.ShowAndWaitHelper(sE, Window.GetWindow(this));
                WindowHelper.ShowAndWait();

                // Cleared once the editor returns, so edit and add clicks work again.
                WindowHelper = null;

                // If the editor was not accepted, the snapshot is copied back, undoing any
                // in-place changes.
                if(!sE.ResultAccepted)
                {
                    stamp.Font.Color = oldStamp.Font.Color;
                    stamp.Font.Family = oldStamp.Font.Family;
                    stamp.Font.Size = oldStamp.Font.Size;
                    stamp.Font.Style = oldStamp.Font.Style;
                    stamp.Opacity = oldStamp.Opacity;
                    stamp.Text = oldStamp.Text;
                    stamp.Position = oldStamp.Position;
                    stamp.Orientation = oldStamp.Orientation;
                    stamp.ZLevel = oldStamp.ZLevel;
                }
            }
        }

        private void DeleteMouseDown(object sender, MouseButtonEventArgs e)
        {
            Stamp stamp = ((Image)sender).DataContext as Stamp;
            // The selection is cleared first, so SelectedStamp never refers to a stamp that is no
            // longer in Stamps.
            if (stamp == VM.SelectedStamp)
                VM.SelectedStamp = null;
            VM.Stamps.Remove(stamp);
        }

        private void AddStampMouseDown(object sender, MouseButtonEventArgs e)
        {
            if (WindowHelper != null) return;

            Stamp stamp = ((Border)sender).DataContext as Stamp;
            // Only the special entry starts an add; ordinary stamps ignore this handler.
            if (stamp != null && stamp.IsSpecial)
            {
                Stamp newStamp = new Stamp();
                StampEditor sE = new StampEditor(ref newStamp);
                sE.Owner = Window.GetWindow(this);

                WindowHelper = new UIHelper.ShowAndWaitHelper(sE, Window.GetWindow(this));
                WindowHelper.ShowAndWait();

                WindowHelper = null;

                if (sE.ResultAccepted)
                {
                    VM.Stamps.Add(newStamp);
                    StampsListBox.UnselectAll();
                    // Selects the second-to-last list entry; for example, with 4 items it selects
                    // index 2.
                    StampsListBox.SelectedIndex = StampsListBox.Items.Count - 2;
                    newStamp.DrawThumbnail();
                }
                else
                {
                    StampsListBox.UnselectAll();
                }
                // Marked handled only on the add path, so this click does not go on to other
                // handlers.
                e.Handled = true;
            }
        }

        private void StampsListBox_PreviewMouseWheel(object sender, MouseWheelEventArgs e)
        {
            // The list box would otherwise use the wheel itself. The event is marked handled and a
            // new MouseWheelEvent with the same delta is raised on the parent, so the surrounding
            // content scrolls.
            if (!e.Handled) {
                e.Handled = true;
                var eventArg = new MouseWheelEventArgs(e.MouseDevice, e.Timestamp, e.Delta);
                eventArg.RoutedEvent = MouseWheelEvent;
                eventArg.Source = sender;
                var parent = ((Control)sender).Parent as UIElement;
                parent.RaiseEvent(eventArg);
            }
        }

        private void ProfileStampLoaded(object sender, RoutedEventArgs e)
        {
            // Draws a thumbnail for every stamp when the page loads.
            foreach (Stamp stamp in VM.Stamps)
                stamp.DrawThumbnail();
        }
    }
}
