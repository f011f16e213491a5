/*
 * The Bellavex account block of the upload window: the user's name and password, kept in the
 * settings, and the connection state that follows from them (logged in with an account, or
 * anonymous where anonymous shares are enabled). The service itself checks the account when the
 * upload logs in.
 */
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.CustomControls
{
    public partial class MyBellaVexBlock : UserControl
    {
        public enum ConnectionState
        {
            UserNotLoggedIn,
            AnonNotLoggedIn,
            AnonLoggedIn,
            LoggedIn
        }

        // The settings slots that BellavexUpload reads for the account (hidden names, see afe).
        private static readonly string UserKey = afe.ato.EndsWithNullMarker("ZG94aXNhZmUvdXNlcg==");
        private static readonly string PasswordKey = afe.ato.EndsWithNullMarker("ZG94aXNhZmUvcGFzc3dvcmQ=");
        private static readonly string AnonEnableKey = afe.ato.EndsWithNullMarker("ZG94aXNhZmUvYW5vbkVuYWJsZQ==");

        private SettingsModel Model;

        public event Action<ConnectionState> StateChanged;

        public MyBellaVexBlock()
        {
            InitializeComponent();
        }

        public ConnectionState State { get; private set; } = ConnectionState.UserNotLoggedIn;

        public void SetModel(SettingsModel Model)
        {
            this.Model = Model;
            UserBox.Text = (string)Model.GetPropertyFullPath(UserKey);
            PasswordInput.Password = (string)Model.GetPropertyFullPath(PasswordKey);
            Report(!string.IsNullOrEmpty(UserBox.Text) && !string.IsNullOrEmpty(PasswordInput.Password));
        }

        private void LoginClick(object sender, RoutedEventArgs e)
        {
            if (Model == null) return;
            Model.SetPropertyFullPath(UserKey, UserBox.Text);
            Model.SetPropertyFullPath(PasswordKey, PasswordInput.Password);
            Report(!string.IsNullOrEmpty(UserBox.Text) && !string.IsNullOrEmpty(PasswordInput.Password));
        }

        private void LogoutClick(object sender, RoutedEventArgs e)
        {
            if (Model == null) return;
            Model.SetPropertyFullPath(PasswordKey, "");
            PasswordInput.Password = "";
            Report(false);
        }

        private void Report(bool Account)
        {
            bool Anonymous = (bool)Model.GetPropertyFullPath(AnonEnableKey);
            State = Account ? ConnectionState.LoggedIn : Anonymous ? ConnectionState.AnonLoggedIn : ConnectionState.UserNotLoggedIn;
            StateChanged?.Invoke(State);
        }
    }
}
