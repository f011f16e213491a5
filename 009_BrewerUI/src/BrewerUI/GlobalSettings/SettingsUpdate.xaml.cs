/*
 * Runs the update page: a manual update check, then download and launch of the installer, all on
 * one button whose Click handler is swapped as the state changes. SearchForUpdatesClick hands over
 * to DoUpdateClick once a newer version is found. DoUpdateClick hands over to CancelUpdateClick
 * while downloading, and cancelling hands back to DoUpdateClick. The downloading flag is shared
 * with the Unloaded handler, so a download still running when the page goes away is stopped.
 * Results of the check are read back from connector properties after the check command has run.
 */
using Alvavex.UI.Neo;
using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;
using BrewerUI.Localization;

namespace BrewerUI.GlobalSettings
{
    public partial class SettingsUpdate : UserControl
    {
        private SettingsUpdateViewModel VM;
        private SettingsModel model_;
        /// <summary>
        /// True only while DoUpdateClick awaits the download; UserControlUnloaded reads it.
        /// </summary>
        bool downloading;

        public SettingsUpdate(SettingsModel model)
        {
            VM = new SettingsUpdateViewModel(model);
            DataContext = VM;
            downloading = false;
            model_ = model;
            InitializeComponent();
        }

        private async void SearchForUpdatesClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // When the stored permission property is false, only the not-allowed notice is
                // shown. The return still passes through finally, which stops the animation and
                // resets the spinner.
                if (!model_.Connector.getPropertyAsBool(ala.bat.aeb()))
                {
                    SettingsUpdateNotAllowed.Visibility = Visibility.Visible;
                    SettingsUpdateNotAllowed.IsEnabled = true;
                    SettingsUpdateNotAllowed.Focus();
                    return;
                }

                ((Storyboard)FindResource(ala.bat.aeC())).Begin();
                CheckUpdateSpinner.Visibility = Visibility.Visible;
                SettingsUpdateUpdateNowImage.Visibility = Visibility.Hidden;
                SettingsUpdateCheckButton.IsEnabled = false;

                // The check command runs on a thread-pool task so the UI stays responsive. The
                // await resumes on the UI thread, where the controls below can be touched.
                await Task.Factory.StartNew(() => model_.Connector.execute(ala.bat.uk()));

                SettingsUpdateCheckButton.IsEnabled = true;

                // The check reports its outcome through connector properties rather than a return
                // value, so these are read only after the task has finished.
                int code = model_.Connector.getPropertyAsNumber("GetNewer_RetError");
                if (code == 0)
                {
                    // Switch button to perform update
                    UpdateControl.Visibility = Visibility.Visible;
                    UpdateControl.LazyLoad(model_.Connector);

                    // Removing a new delegate for the same method works because delegates compare
                    // equal by target and method. From now on the button starts the download
                    // instead of another check.
                    SettingsUpdateCheckButton.Click -= new RoutedEventHandler(SearchForUpdatesClick);
                    SettingsUpdateCheckButton.Click += new RoutedEventHandler(DoUpdateClick);
                    SettingsUpdateCheckButton.Focusable = false;
                    SettingsUpdateCheckButton.Style = FindResource(ala.bat.aEZ()) as Style;
                    SettingsUpdateUpdateNowImage.Text = ala.bat.aEz();
                    SettingsUpdateUpdateNow.Text = SettingsUpdateTitle.Content as string;

                    string NewVersionWebpage = model_.Connector.getProperty("GetNewer_WebsiteNewVersion");
                    // The announced web page is opened only when it is a non-blank absolute http
                    // or https address; anything else is ignored.
                    if (!string.IsNullOrWhiteSpace(NewVersionWebpage) && Uri.TryCreate(NewVersionWebpage, UriKind.Absolute, out Uri? NewVersionUri) && (NewVersionUri.Scheme == Uri.UriSchemeHttp || NewVersionUri.Scheme == Uri.UriSchemeHttps))
                    {
                        Process.Start(NewVersionWebpage);
                    }
                }
                else
                {
                    if (code == 1003)
                    {
                        // Version number unchanged
                        Version v = Assembly.GetExecutingAssembly().GetName().Version;
                        string version = $"{v.Major}.{v.Minor}.{v.Build}";

                        SettingsUpdateNoUpdateFound.Text = string.Format((string)PublicVoidProxyElements.Peek(ala.bat.sT()), version);
                        SettingsUpdateNoUpdateFound.Visibility = Visibility.Visible;
                        SettingsUpdateNoUpdateFound.Focus();
                    }
                    else
                    {
                        string NewVersion = model_.Connector.getProperty("GetNewer_NewVersion");
                        string ServerMessage = model_.Connector.getProperty("GetNewer_RetMessage");
                        string UpdateText = (string)PublicVoidProxyElements.Peek(ala.bat.sR());
                        // The default error text is replaced by another resource when the
                        // lower-cased server message contains a fixed fragment.
                        if (ServerMessage.ToLower().Contains(ala.bat.aeE()))
                            UpdateText = (string)PublicVoidProxyElements.Peek(ala.bat.st());

                        var result = await DialogOverlay.ShowMessage(Window.GetWindow(this) as WindowNeo,
                            (string)PublicVoidProxyElements.Peek(ala.bat.Kn()),
                            UpdateText, 
                            (string)PublicVoidProxyElements.Peek(ala.bat.Do()),
                            (string)PublicVoidProxyElements.Peek(ala.bat.KH()),
                            null, DialogOverlayImage.Information, null);
                        // Only the first dialog button starts the fixed process target; any other
                        // result does nothing further.
                        if (result == DialogOverlayResult.Button1)
                        {
                            Process.Start(ala.bat.bF());
                        }
                    }
                }
            }
            finally
            {
                ((Storyboard)FindResource(ala.bat.aeC())).Stop();
                CheckUpdateSpinner.Visibility = Visibility.Hidden;
                SettingsUpdateUpdateNowImage.Visibility = Visibility.Visible;
            }
        }
        private async void DoUpdateClick(object sender, RoutedEventArgs e)
        {
            // The handler is switched to cancelling before the download starts, so a click during
            // the download stops it instead of starting a second one.
            SettingsUpdateCheckButton.Click -= new RoutedEventHandler(DoUpdateClick);
            SettingsUpdateCheckButton.Click += new RoutedEventHandler(CancelUpdateClick);
            SettingsUpdateCheckButton.Focusable = false;
            SettingsUpdateCheckButton.Style = FindResource(ala.bat.aeA()) as Style;
            SettingsUpdateUpdateNowImage.Text = ala.bat.aea();
            SettingsUpdateUpdateNow.Text = Properties.Resources.ResourceManager.GetString(ala.bat.HF(), Thread.CurrentThread.CurrentUICulture);

            downloading = true;

            await PostOptionUpdate.StartDownload(UpdateControl, model_.Connector);

            downloading = false;

            // Check installer
            string fullname = model_.Connector.getProperty("GetNewer_ExeSavePath");
            if (File.Exists(fullname))
            {
                Process process = new Process();
                process.StartInfo.FileName = fullname;
                process.StartInfo.Arguments = Utils.Setup.IsDriverless ? ala.bat.aeB() : ala.bat.I();
                process.Start();

                // Close this and main window for update process
                Window wnd = Window.GetWindow(this);
                wnd.Close();
                wnd.Owner.Close();
            }
        }
        private async void CancelUpdateClick(object sender, RoutedEventArgs e)
        {
            // The stop is awaited before the update handler and style come back, so Update cannot
            // be clicked again while the stop is still under way.
            await PostOptionUpdate.StopDownload(UpdateControl, model_.Connector);

            SettingsUpdateCheckButton.Click -= new RoutedEventHandler(CancelUpdateClick);
            SettingsUpdateCheckButton.Click += new RoutedEventHandler(DoUpdateClick);
            SettingsUpdateCheckButton.Focusable = false;
            SettingsUpdateCheckButton.Style = FindResource(ala.bat.aEZ()) as Style;
            SettingsUpdateUpdateNowImage.Text = ala.bat.aEz();
            SettingsUpdateUpdateNow.Text = SettingsUpdateTitle.Content as string;
        }
        private async void UserControlUnloaded(object sender, RoutedEventArgs e)
        {
            // Only a download still in progress is stopped; an idle page unloads without touching
            // the connector.
            if (downloading)
            {
                // Stop download
                await PostOptionUpdate.StopDownload(UpdateControl, model_.Connector);
            }
        }
        private async void FrequencyComboSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            // Requiring exactly one added and one removed item limits the prompt to a switch from
            // one entry to another. The first selection made by the binding removes nothing and is
            // skipped.
            if (sender is ComboBox c && e.AddedItems.Count == 1 && e.RemovedItems.Count == 1)
            {
                int newIndex = c.Items.IndexOf(e.AddedItems[0]);
                int oldIndex = c.Items.IndexOf(e.RemovedItems[0]);
                if (newIndex == 0 && oldIndex != 0)
                {
                    var result = await DialogOverlay.ShowMessage(Window.GetWindow(this) as WindowNeo,
                        (string)PublicVoidProxyElements.Peek(ala.bat.Kn()),
                        (string)PublicVoidProxyElements.Peek(ala.bat.sr()),
                        (string)PublicVoidProxyElements.Peek(ala.bat.Do()),
                        (string)PublicVoidProxyElements.Peek(ala.bat.KH()),
                        null, DialogOverlayImage.Information, null);
                    // The second button re-selects the previous item. That raises this handler
                    // again with a non-zero new index, so no second dialog appears, and the TwoWay
                    // binding writes the old frequency back.
                    if (result == DialogOverlayResult.Button2)
                    {
                        c.SelectedItem = e.RemovedItems[0];
                    }
                }
            }
        }
    }
}
