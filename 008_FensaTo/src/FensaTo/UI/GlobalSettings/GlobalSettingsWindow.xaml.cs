/*
 * Hosts the settings window. A radio-button menu swaps one page at a time into the view model's
 * ContentWindow. Each page is created on its first visit and then reused, so edits survive
 * switching between pages. Closing follows a fixed order: save the visible page, block the close
 * if the backup page is invalid, restart the application if the server or address pages changed,
 * and otherwise re-check the login if the user name or password changed. The login check and the
 * restart are callbacks passed in by the caller.
 */
using Alvavex.UI.Neo;
using FensaTo.Utils;
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for GlobalSettingsWindow.xaml
    /// </summary>
    public partial class GlobalSettingsWindow : WindowNeo
    {
        SettingsManager Manager = SettingsManager.Instance;

        GlobalSettingsViewModel ViewModel;

        /// <summary>
        /// Using Lazy lets the closing logic test IsValueCreated and skip any page the user never
        /// opened.
        /// </summary>
        Lazy<CustomerData> CustomerDataView = new Lazy<CustomerData>(() => new CustomerData());
        Lazy<PrintSettings> PrintSettingsView = new Lazy<PrintSettings>(() => new PrintSettings());
        Lazy<Language> LanguageView = new Lazy<Language>(() => new Language());
        Lazy<Proxy> ProxyView = new Lazy<Proxy>(() => new Proxy());
        Lazy<Server> ServerView = new Lazy<Server>(() => new Server());
        Lazy<Backup> BackupView = new Lazy<Backup>(() => new Backup());
        Lazy<AddressDetection> AddressDetectionView = new Lazy<AddressDetection>(() => new AddressDetection());
        Lazy<ThemeSelection> ThemeSelectionView = new Lazy<ThemeSelection>(() => new ThemeSelection());

        /// <summary>
        /// This holds the x:Name of the page on screen and stops the same page from being loaded
        /// twice.
        /// </summary>
        string CurrentWindow;
        Func<Task<int>> CheckLogin;
        Func<Task> RestartApplication;

        public GlobalSettingsWindow(Func<Task<int>> CheckLogin, Func<Task> RestartApplication, Func<bool> IsSSOLogged)
        {
            this.CheckLogin = CheckLogin;
            this.RestartApplication = RestartApplication;

            this.ViewModel = new GlobalSettingsViewModel();

            InitializeComponent();

            this.DataContext = ViewModel;

            RadioButton option = CustomerSettings;

            // The account page is hidden under SSO-only login, or under mixed login while an SSO
            // session is active.
            if (Manager.Settings.LoginOptions == LoginMode.SSO
                || (Manager.Settings.LoginOptions == LoginMode.Both && IsSSOLogged()))
            {
                CustomerSettings.Visibility = Visibility.Collapsed;
                option = PrintSettings;
            }

            // An active SSO session opens the window on print settings instead of the account
            // page.
            if (IsSSOLogged())
            {
                option = PrintSettings;
            }

            this.ChangePage(option);
        }

        private void ChangePage(RadioButton Option)
        {
            // Pages are chosen by the RadioButton's x:Name. A name with no matching case below
            // still updates CurrentWindow but leaves the content unchanged.
            string option = Option.Name;

            if (CurrentWindow == option)
            {
                //Nothing to do.
                return;
            }
            else if (Option.IsChecked == false)
            {
                // Calls made from code, such as from the constructor, the backup redirect or
                // BasicOptionsOnly, have no click to check the button, so it is checked here.
                Option.IsChecked = true;
            }

            CurrentWindow = option;

            switch (option)
            {
                case "CustomerSettings":
                    {
                        ViewModel.ContentWindow = CustomerDataView.Value;
                        break;
                    }
                case "PrintSettings":
                    {
                        ViewModel.ContentWindow = PrintSettingsView.Value;
                        break;
                    }
                case "ProxySettings":
                    {
                        ViewModel.ContentWindow = ProxyView.Value;
                        break;
                    }
                case "LanguageSettings":
                    {
                        ViewModel.ContentWindow = LanguageView.Value;
                        break;
                    }
                case "ServerSettings":
                    {
                        ViewModel.ContentWindow = ServerView.Value;
                        break;
                    }
                case "BackupSettings":
                    {
                        ViewModel.ContentWindow = BackupView.Value;
                        break;
                    }
                case "AddressDetectionSettings":
                    {
                        ViewModel.ContentWindow = AddressDetectionView.Value;
                        break;
                    }
                case "ThemeSelectionSettings":
                    {
                        ViewModel.ContentWindow = ThemeSelectionView.Value;
                        break;
                    }
            }
        }

        private void MenuItemClick(object sender, RoutedEventArgs e)
        {
            RadioButton option = sender as RadioButton;

            if (option != null)
            {
                this.ChangePage(option);
            }
        }

        private void CenterOnOwner(object sender, EventArgs e)
        {
            WindowPositioning.CenterOnOwner(this);
        }

        private async void ClosingChecklist(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Only the page currently shown is saved here.
            ISettingsSaver VM = this.ViewModel.ContentWindow.DataContext as ISettingsSaver;
            if (VM != null && VM.Changed())
            {
                VM.Save();
            }

            if (this.BackupView.IsValueCreated && !(this.BackupView.Value.IsValid()))
            {
                // Cancel must be set before the first await, because an async void handler hands
                // control back to WPF there and the close would otherwise go ahead.
                e.Cancel = true;
                this.ChangePage(this.BackupSettings);
                await DialogOverlay.ShowWarningMessage(this, FensaTo.UI.Localization.Manager.Instance.GetLocalizedString("backupNoSelectedFolder1"), FensaTo.UI.Localization.Manager.Instance.GetLocalizedString("WarningText"), null, null, null);

                return;
            }

            var NeedsRestart = false;

            var ServerViewChanged = false;

            //Check if server view has changed.
            if (this.ServerView.IsValueCreated && this.HasChanges(this.ServerView.Value))
            {
                ServerViewChanged = true;
                QuickLogger.LogInfo("Servers");
            }

            var AddressViewChanged = false;

            if (this.AddressDetectionView.IsValueCreated && this.HasChanges(this.AddressDetectionView.Value))
            {
                AddressViewChanged = true;
                QuickLogger.LogInfo("AddressDetectionChangedSettings");
            }

            NeedsRestart = ServerViewChanged || AddressViewChanged;

            if (NeedsRestart)
            {
                QuickLogger.LogInfo("AppRestartNeeded");
                // After a restart the login check is skipped.
                await this.RestartApplication();
                return;
            }

            if (this.CustomerDataView.IsValueCreated && this.CustomerDataView.Value.LoginChanged)
            {
                // Cancel is set before awaiting. The handler is then removed so that the Close
                // call below is not intercepted again, and the window is disabled while the login
                // check runs.
                e.Cancel = true;
                this.Closing -= this.ClosingChecklist;
                this.IsEnabled = false;
                await this.CheckLogin();
                this.Close();
            }
        }

        private bool HasChanges(UserControl Control)
        {
            if (Control.DataContext != null)
            {
                ISettingsSaver VM = Control.DataContext as ISettingsSaver;
                // Returns false when the page has no DataContext or its DataContext does not
                // implement ISettingsSaver.
                return VM?.Changed() ?? false;
            }

            return false;
        }

        /// <summary>
        /// Disables the account, print, backup and address menu entries and switches to proxy,
        /// leaving proxy, language, server and theme available.
        /// </summary>
        public void BasicOptionsOnly()
        {
            this.CustomerSettings.IsEnabled = false;
            this.PrintSettings.IsEnabled = false;
            this.BackupSettings.IsEnabled = false;
            this.AddressDetectionSettings.IsEnabled = false;

            this.ChangePage(this.ProxySettings);
        }
    }
}
