/*
 * The job list: one JobData a letter given at start, edited through the print, shipping and
 * action headers and tiles; the settings window and the "what's new" overlay open from here.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using FensaTo.UI;
using FensaTo.UI.GlobalSettings;

namespace FensaTo
{
    public partial class MainWindow : Window
    {
        public ObservableCollection<JobData> Jobs { get; }

        public MainWindow(IEnumerable<string> Letters)
        {
            Jobs = new ObservableCollection<JobData>(Letters.Select(L => new JobData(L)));
            InitializeComponent();
            News.IsOpen = UI.News.Version.IsOld(SettingsManager.Instance.Settings.Version);
        }

        private void SettingsClick(object sender, RoutedEventArgs e)
        {
            new GlobalSettingsWindow(App.CheckLogin, App.RestartApplication, () => false) { Owner = this }.ShowDialog();
            SettingsManager.Instance.Save();
        }
    }
}
