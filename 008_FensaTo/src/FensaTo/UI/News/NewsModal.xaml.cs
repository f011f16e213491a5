/*
 * Modal that shows the news pages through a NewsModalViewModel built from this release's pages.
 * The view model is set as DataContext before InitializeComponent, so bindings see it from the
 * start. Closing clears IsOpen, and when the stop box is ticked it first stores Version.Current in
 * the settings; Version.IsOld then returns false for that stored value.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace FensaTo.UI.News
{
    /// <summary>
    /// Logique d'interaction pour NewsModal.xaml
    /// </summary>
    public partial class NewsModal : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty IsOpenProperty =
            DependencyProperty.Register("IsOpen", typeof(bool), typeof(NewsModal));

        private NewsModalViewModel VM;
        public bool IsOpen
        {
            get { return (bool)GetValue(IsOpenProperty); }
            set { SetValue(IsOpenProperty, value); }
        }

        public NewsModal()
        {
            VM = new NewsModalViewModel(Version.GetCurrentVersionPages());
            this.DataContext = VM;
            InitializeComponent();
        }

        private void CrossMouseUp(object sender, MouseButtonEventArgs e)
        {
            Close();
        }

        private void Close()
        {
            // Version.Current is written only when the stored value is neither ALWAYS nor NEVER,
            // so those two fixed modes survive any close.
            if (StopNews.IsChecked == true && SettingsManager.Instance.Settings.Version != NewsVersions.ALWAYS && SettingsManager.Instance.Settings.Version != NewsVersions.NEVER)
                SettingsManager.Instance.Settings.Version = Version.Current;

            IsOpen = false;
        }

        private void MoreInfoClick(object sender, RoutedEventArgs e)
        {
            if (VM.CurrentPage is IMoreInfoLink)
            {
                // Each page can supply its own link; null and "n/a" take no action, and "" closes
                // the news and stops them as the "stop news" box does.
                string link = ((IMoreInfoLink)VM.CurrentPage).GetLink();
                if (link == "")
                {
                    StopNews.IsChecked = true;
                    Close();
                }
                else if (link != null && link != "n/a")
                {
                    System.Diagnostics.Process.Start(link);
                }
            }
            else
            {
                // Pages that do not supply their own link open a fixed site instead.
                System.Diagnostics.Process.Start("https://www.vendor.example");
            }
        }

        private void NextClick(object sender, RoutedEventArgs e)
        {
            // On the last page this button closes the modal instead of advancing. NextMouseUp
            // below has no such check and relies on the view model ignoring out-of-range indices.
            if (VM.CurrentPageIndex == VM.Pages.Count - 1)
            {
                Close();
                return;
            }
            VM.CurrentPageIndex++;
        }

        private void NextMouseUp(object sender, MouseButtonEventArgs e)
        {
            VM.CurrentPageIndex++;
        }

        private void BackMouseUp(object sender, MouseButtonEventArgs e)
        {
            VM.CurrentPageIndex--;
        }
    }
}
