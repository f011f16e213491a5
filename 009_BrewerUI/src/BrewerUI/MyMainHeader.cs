/*
 * The header of the old-generation windows: the window title and a button that opens the global
 * settings; after they close, the owner's callback runs (ProfileSelection reloads its profiles).
 */
using System;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using BrewerUI.GlobalSettings;

namespace BrewerUI
{
    public partial class MyMainHeader : UserControl
    {
        private SettingsConnector Connector;
        private Action Callback;

        public MyMainHeader()
        {
            InitializeComponent();
        }

        public void SetConnector(SettingsConnector Connector)
        {
            this.Connector = Connector;
            HeaderTitle.Text = Connector.getProperty("WindowTitle");
        }

        public void SetActionCallback(Action Callback)
        {
            this.Callback = Callback;
        }

        private void SettingsClick(object sender, RoutedEventArgs e)
        {
            if (Connector == null) return;
            new GlobalSettingsWindow(new SettingsModel(Connector, ""), Window.GetWindow(this), Callback).ShowDialog();
        }

        protected override AutomationPeer OnCreateAutomationPeer()
        {
            return new MyMainHeaderAutomationPeer(this);
        }
    }
}
