/*
 * Builds a window with two tabs: a grid of module names and versions, and a WebView2 page of
 * open-source licences. The view model splits one connector property into name/version pairs,
 * sorted by name. After the window loads, WebView2 is given its own user data folder under the
 * temp directory, locked down, and pointed at the licence URL from the connector.
 */
using BrewerUI.Localization;
using Alvavex.PluginContract;
using Alvavex.UI.Neo;
using Cibfr.BrewerConnector;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Policy;
using System.Windows;

namespace BrewerUI.GlobalSettings
{
    /// <summary>
    /// A missing or empty version is shown as Key.UNKNOWN.
    /// </summary>
    internal class VersionInfo : INotifyPropertyChanged
    {
        public VersionInfo(string name, string version)
        {
            Version = string.IsNullOrEmpty(version) ? Key.UNKNOWN : version;
            Name = name;
        }

        public string Name { get; set; }
        public string Version { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;
        protected void OnPropertyChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Key.EMPTY_STRING));
        }

        public override string ToString()
        {
            return Name + Key.COLON_SPACE + Version;
        }
    }

    internal class VersionDetailsViewModel : ViewModelBase
    {
        internal VersionDetailsViewModel(SettingsModel model)
        {
            ObservableCollection<VersionInfo> versionInfos = new ObservableCollection<VersionInfo>();
            // The property alternates names and versions, so "A;1.0;B;2.1" gives the pairs (A,
            // 1.0) and (B, 2.1).
            string[] VersionInfoArray = model.Connector.getProperty(Key.GLOBALSETTINGS_VERSION_PARAM).Split(';');
            // An odd count such as "A;1.0;B" leaves the grid empty, because the pairs cannot be
            // matched.
            if (VersionInfoArray.Length > 0 && (VersionInfoArray.Length & 1) == 0)
            {
                for (int i = 0; i < VersionInfoArray.Length; i += 2)
                {
                    versionInfos.Add(new VersionInfo(VersionInfoArray[i], VersionInfoArray[i + 1]));
                }
            }
            // The rows are sorted by Name only, so the order in the property does not matter.
            VersionInfo = new ObservableCollection<VersionInfo>(versionInfos.OrderBy(i => i.Name));
            // Subscribed after the collection is filled, so it reacts only to items added or
            // removed later.
            VersionInfo.CollectionChanged += VersionInfoCollectionChanged;
        }

        /// <summary>
        /// Keeps each item's PropertyChanged subscription in step with membership, so a change to
        /// any item is reported as a change of the whole VersionInfo property.
        /// </summary>
        private void VersionInfoCollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            // if new items, registering callback on property change
            if (e.NewItems != null)
            {
                foreach (var newItem in e.NewItems)
                {
                    ((INotifyPropertyChanged)newItem).PropertyChanged += VersionInfoItemChanged;
                }
            }

            // if old items, unregistering callback from property
            if (e.OldItems != null)
            {
                foreach (var oldItem in e.OldItems)
                {
                    ((INotifyPropertyChanged)oldItem).PropertyChanged -= VersionInfoItemChanged;
                }
            }
        }

        private void VersionInfoItemChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged(nameof(VersionInfo));
        }

        public ObservableCollection<VersionInfo> VersionInfo { get; set; }
    }

    public partial class VersionDetails : WindowNeo
    {
        private SettingsModel Model;

        public VersionDetails(SettingsModel Model)
        {
            this.Model = Model;
            DataContext = new VersionDetailsViewModel(Model);
            InitializeComponent();
            Loaded += VersionDetailsLoaded;
        }

        /// <summary>
        /// Loaded is unsubscribed first, so WebView2 is set up only once even if the window loads
        /// again.
        /// </summary>
        private async void VersionDetailsLoaded(object sender, RoutedEventArgs e)
        {
            Loaded -= VersionDetailsLoaded;
            string WebViewUserDataFolderOpenSouceLicences = Path.Combine(Path.GetTempPath(), Key.ALVAVEX_SHORT_TITLE, Key.WEBVIEW_DATA_FOLDER, Key.OPENSOURCELICECES_WEBVIEW_DATA_FOLDER);
            // The environment is created first so that EnsureCoreWebView2Async uses this data
            // folder; CoreWebView2 and its settings exist only after that await.
            var environement = await Microsoft.Web.WebView2.Core.CoreWebView2Environment.CreateAsync(userDataFolder: WebViewUserDataFolderOpenSouceLicences);
            await WebView.EnsureCoreWebView2Async(environement);
            // Context menus, browser accelerator keys and dev tools are turned off, and the page
            // is asked for a light colour scheme.
            WebView.CoreWebView2.Settings.AreDefaultContextMenusEnabled = false;
            WebView.CoreWebView2.Settings.AreBrowserAcceleratorKeysEnabled = false;
            WebView.CoreWebView2.Settings.AreDevToolsEnabled = false;
            WebView.CoreWebView2.Profile.PreferredColorScheme = Microsoft.Web.WebView2.Core.CoreWebView2PreferredColorScheme.Light;
            string OpenSourceLicencesUrl = Model.Connector.getProperty(Key.GLOBALSETTINGS_VERSION_OPENSOURCELICENCES);
            // new Uri throws if the property is not an absolute URI.
            WebView.Source = new Uri(OpenSourceLicencesUrl);
        }
    }
}
