/*
 * Creates the server page's view model, binds it as the data context, and saves the selected
 * server when the page unloads after a change.
 */
using System.Windows.Controls;
using System.Windows;
using FensaTo.UI.Localization;

namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Lógica de interacción para Server.xaml
    /// </summary>
    public partial class Server
    {
        private ServerViewModel VM;
        private SettingsManager Manager = SettingsManager.Instance;
        public Server()
        {
            VM = new ServerViewModel();
            this.Unloaded += (a, b) => { if (VM.Changed()) VM.Save(); };
            InitializeComponent();
            this.DataContext = VM;
        }
    }
}
