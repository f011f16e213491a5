/*
 * Holds the proxy type, host, port and user copied from Manager.Settings. Changed compares a
 * combined hash with the snapshot taken in the constructor, and Save writes the four values back.
 * The password is not part of this model.
 */
using System;
using Alvavex.Wrappers;

namespace FensaTo.UI.GlobalSettings
{
    public class ProxyViewModel : ViewModelBase, ISettingsSaver
    {
        private int InitialConfigurationHash = 0;
        private SettingsManager Manager = SettingsManager.Instance;

        /// <summary>
        /// Builds the full list of ProxyType values on every read, with no value filtered out.
        /// </summary>
        public Array AvailableProxys
        {
            get
            {
                return Enum.GetValues(typeof(VellatixProxySettings.ProxyType));
            }
        }
        public ProxyViewModel()
        {
            SelectedProxy = Manager.Settings.ProxyType;
            Host = Manager.Settings.ProxyHost;
            Port = Manager.Settings.ProxyPort;
            User = Manager.Settings.ProxyUser;
            InitialConfigurationHash = GetCurrentHash();
        }
        public VellatixProxySettings.ProxyType SelectedProxy { get; set; }
        public string Host { get; set; }
        public int Port { get; set; }
        public string User { get; set; }
        public bool Changed()
        {
            return GetCurrentHash() != InitialConfigurationHash;
        }
        public void Save()
        {
            Manager.Settings.ProxyType = SelectedProxy;
            Manager.Settings.ProxyHost = Host;
            Manager.Settings.ProxyPort = Port;
            Manager.Settings.ProxyUser = User;
        }
        private int GetCurrentHash()
        {
            return (SelectedProxy, Host, Port, User).GetHashCode();
        }
    }
}
