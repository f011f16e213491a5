/*
 * Backs the backup page. BackupViewModel copies the backup folder and the enabled flag from
 * Manager.Settings, the Backup control binds to it and writes both back when unloaded, and the
 * folder picker fills in the path and turns backup on.
 */
using FensaTo.Utils;

namespace FensaTo.UI.GlobalSettings
{
    public class BackupViewModel : ViewModelBase, ISettingsSaver
    {
        private SettingsManager Manager = SettingsManager.Instance;
        public BackupViewModel()
        {
            Path = Manager.Settings.BackupPath;
            Enabled = Manager.Settings.BackupEnabled;
        }
        public string Path { get; set; }
        public bool Enabled { get; set; }

        public bool IsValidConfiguration()
        {
            // Valid when backup is off, or when it is on and the directory exists; an empty or
            // missing path fails only while backup is enabled.
            return (!Enabled || (Enabled && System.IO.Directory.Exists(Path)));
        }
        public bool Changed()
        {
            // Always true, so the Unloaded handler saves both values every time the page closes.
            return true;
        }
        public void Save()
        {
            Manager.Settings.BackupEnabled = Enabled;
            Manager.Settings.BackupPath = Path;
        }
    }
}
namespace FensaTo.UI.GlobalSettings
{
    /// <summary>
    /// Lógica de interacción para Backup.xaml
    /// </summary>
    public partial class Backup
    {
        private BackupViewModel VM;
        public Backup()
        {
            VM = new BackupViewModel();
            this.Unloaded += (a, b) => { if (VM.Changed()) VM.Save(); };
            InitializeComponent();
            this.DataContext = VM;
        }
        public bool IsValid()
        {
            return VM.IsValidConfiguration();
        }

        private void ExploreBackupPathClick(object sender, System.Windows.RoutedEventArgs e)
        {
            var directoryBrowser = new FolderBrowser();
            if (directoryBrowser.ShowDialog() == true)
            {
                // The checkbox and text box are two-way bound, so setting them pushes Enabled and
                // Path into the view model at once.
                BackupEnabled.IsChecked = true;
                BrowsePath.Text = directoryBrowser.ResultPath;
            }
        }
    }
}
