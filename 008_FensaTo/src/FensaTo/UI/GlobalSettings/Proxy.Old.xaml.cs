/*
 * Shows the proxy page. Protocol, host, port and user name are copied from the settings, and a
 * hash of them is recorded. Changed compares the current hash with that one. Unlike the other
 * pages, Save records a new hash after writing, so Changed returns false again once a save has
 * run.
 */
using Alvavex.Wrappers;
using Alvavex.Wrappers.Extensions;
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for Proxy.xaml
    /// </summary>
    public partial class Proxy : UserControl
    {
        public Proxy()
        {
            DataContext = new ProxyViewModel();

            InitializeComponent();
        }
    }

    public class ProxyViewModel : ViewModelBase, ISettingsSaver
    {
        private int InitialConfigurationHash;
        private SettingsManager Manager;

        public ProxyViewModel()
        {
            this.Manager = SettingsManager.Instance;

            this.Protocol = this.Manager.Settings.ProxyProtocol;
            this.Host = this.Manager.Settings.ProxyHost;
            this.Port = this.Manager.Settings.ProxyPort;
            this.Username = this.Manager.Settings.ProxyUserName;

            this.InitialConfigurationHash = this.GetCurrentHash();
        }

        public ProxyType Protocol { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string Username { get; set; }

        public bool Changed()
        {
            return this.GetCurrentHash() != this.InitialConfigurationHash;
        }

        public void Save()
        {
            this.Manager.Settings.ProxyProtocol = this.Protocol;
            this.Manager.Settings.ProxyHost = this.Host;
            this.Manager.Settings.ProxyPort = this.Port;
            this.Manager.Settings.ProxyUserName = this.Username;

            // Recording the hash again means a second Changed call, such as the window's check
            // after it saves, sees no pending edits.
            this.InitialConfigurationHash = this.GetCurrentHash();
        }

        private int GetCurrentHash()
        {
            // Host and Username are dereferenced, so if either comes from the settings as null,
            // building the hash throws.
            return this.Protocol.GetHashCode()
                   + this.Host.GetHashCode()
                   + this.Port.GetHashCode()
                   + this.Username.GetHashCode();
        }
    }

}
