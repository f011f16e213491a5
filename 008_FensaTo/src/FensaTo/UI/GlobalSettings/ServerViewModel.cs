/*
 * Exposes the configured server addresses as Uri objects together with the index of the current
 * one; Save passes the selected index to SetCurrentServer.
 */
using System;
using System.Collections.ObjectModel;

namespace FensaTo.UI.GlobalSettings
{
    public class ServerViewModel : ViewModelBase, ISettingsSaver
    {
        private int InitialConfigurationHash = 0;
        private SettingsManager Manager = SettingsManager.Instance;

        public ObservableCollection<Uri> ServerList { get; set; }
        public ServerViewModel()
        {
            ServerList = new ObservableCollection<Uri>();
            foreach (String server in Manager.Settings.Server.ServerList)
            {
                // A string that is not a valid absolute URI makes the Uri constructor throw
                // UriFormatException, which stops the view model from being built.
                ServerList.Add(new Uri(server));
            }
            SelectedServer = Manager.Settings.Server.ServerListPosition;
            InitialConfigurationHash = GetCurrentHash();
        }
        /// <summary>
        /// Index into ServerList, bound two-way to the combo box's SelectedIndex.
        /// </summary>
        public int SelectedServer { get; set; }

        public bool Changed()
        {
            return GetCurrentHash() != InitialConfigurationHash;
        }
        public void Save()
        {
            Manager.Settings.Server.SetCurrentServer(SelectedServer);
        }
        private int GetCurrentHash()
        {
            return SelectedServer.GetHashCode();
        }
    }
}
