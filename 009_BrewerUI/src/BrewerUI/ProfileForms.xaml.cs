/*
 * Defines TimeStampServer, a plain holder for a server URI, credentials, an ID and a flag, whose
 * ToString shows only the URI. Also holds the code-behind for a forms settings panel that opens an
 * info page on mouse-up.
 */
using BrewerUI;
using System.Diagnostics;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrewerUI
{
    public class TimeStampServer
    {
        public string URI { get; set; }
        public string User { get; set; }
        public string Password { get; set; }
        public string ID { get; set; }
        public bool IsSpecial { get; set; }
        public override string ToString() => URI;
    }

    /// <summary>
    /// Interaction logic for ProfileForms.xaml
    /// </summary>
    public partial class ProfileForms : UserControl
    {

        public ProfileForms(BrewerUI.SettingsModel model)
        {
            InitializeComponent();
        }

        private void ProfileFormsMoreInfoMouseUp(object sender, MouseButtonEventArgs e)
        {
            Process.Start("https://updates.example/pdfbrewer/redirect.php?page=addin::info");
        }
    }
}
