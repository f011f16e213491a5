/*
 * Shows the server page. The view model turns the stored BaseURL into a list of known server
 * descriptions plus a selected index, and the page binds to both. Save turns the chosen
 * description back into that server's live endpoint. Changed only compares the selected index with
 * the index the page opened with. Because Save does not reset that index, a changed selection
 * still counts as a change after saving, and the window then restarts the application.
 */
using Alvavex.Wrappers.VellatixPrinterSettings;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for Server.xaml
    /// </summary>
    public partial class Server : UserControl
    {
        public Server()
        {
            DataContext = new ServerViewModel();

            InitializeComponent();
        }
    }

    public class ServerViewModel : ViewModelBase, ISettingsSaver
    {
        private int InitialServerIndex;
        private SettingsManager Manager;

        public ServerViewModel()
        {
            this.Manager = SettingsManager.Instance;

            // Item1 is the selected index and Item2 is the list. The list is assigned first so
            // that the index refers to an existing entry.
            var allInfo = this.GetServerInfo(this.Manager.Settings.BaseURL);
            this.Servers = allInfo.Item2;
            this.ServerIndex = allInfo.Item1;

            this.InitialServerIndex = this.ServerIndex;
        }

        public ObservableCollection<String> Servers { get; set; }
        public int ServerIndex { get; set; }

        public bool Changed()
        {
            return this.ServerIndex != this.InitialServerIndex;
        }

        public void Save()
        {
            this.Manager.Settings.BaseURL = this.GetCurrentServer();
        }

        private string GetCurrentServer()
        {
            var selected = this.Servers[this.ServerIndex];

            if (selected == EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.FB_DE))
            {
                return Helpers.EnvironmentFbDe.LiveEndpointOne;
            }
            else if (selected == EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.FB_ES))
            {
                return Helpers.EnvironmentFbEs.LiveEndpointOne;
            }
            else if (selected == EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.FB_TORDEREL))
            {
                return FensaTo.Helpers.EnvironmentFbTorderel.LiveEndpointOne;
            }
            else
            {
                // A Custom selection, or any text that is not recognised, keeps the current
                // BaseURL, so choosing Custom never changes the address.
                return this.Manager.Settings.BaseURL;
            }
        }

        private Tuple<int, ObservableCollection<string>> GetServerInfo(string Server)
        {
            // Custom is left out of this list, so it appears only when no known server matches and
            // it is appended below.
            ObservableCollection<string> Servers = new ObservableCollection<string>(EnumUtils.GetEnumerableOfExcept(VellatixPrinterSettings.KnownServers.CUSTOM));

            int Index = -1;

            // The checks run in order, so a URL containing both "torderel" and "de." maps to
            // Torderel. An empty URL maps to DE, while a null URL throws on Contains before the
            // empty check is ever reached.
            if (Server.Contains("torderel"))
            {
                Index = Servers.IndexOf(EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.FB_TORDEREL));
            }
            else if(Server.Contains("de.") || string.IsNullOrEmpty(Server))
            {
                Index = Servers.IndexOf(EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.FB_DE));
            }
            else if (Server.Contains("es."))
            {
                Index = Servers.IndexOf(EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.FB_ES));
            }

            // IndexOf also returns -1 when a description is missing from the list. For example,
            // with DE, ES and Torderel listed, an unmatched URL puts Custom at index 3 and selects
            // it.
            if (Index == -1)
            {
                Servers.Add(EnumUtils.GetEnumDescription(VellatixPrinterSettings.KnownServers.CUSTOM));
                Index = Servers.Count - 1;
            }

            return new Tuple<int, ObservableCollection<string>>(Index, Servers);
        }
    }
}
