/*
 * Shows a hint with a picture and a checkbox, and keeps in a per-user registry value whether the
 * hint should appear. IsNeedShow reads that value, and the checkbox handlers rewrite it on every
 * change.
 */
using System;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows;
using Microsoft.Win32;
namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for OpenMessagebox.xaml
    /// </summary>
    public partial class OpenMessagebox
    {
        string key = "HKEY_CURRENT_USER" + "\\SOFTWARE" + "\\ALVAVEX software GmbH" + "\\ALVAVEX pdf brewer";
        string name = "ShowAddinHint";
        public OpenMessagebox()
        {
            InitializeComponent();
            var openMessageBoxBitmap = new BitmapImage();
            openMessageBoxBitmap.BeginInit();
            openMessageBoxBitmap.UriSource = new Uri(Properties.Resources.OpenMessageBoxImage, UriKind.Relative);
            openMessageBoxBitmap.EndInit();
            OpenMessageBoxImage.Source = openMessageBoxBitmap;
        }
        public bool IsNeedShow()
        {
            // GetValue gives null when the key is absent and "Unknown" when only the value is
            // missing; both, like any other text, fall through to writing "Enable", so the hint
            // shows by default.
            object res = Registry.GetValue(key, name, "Unknown");
            if ((string)res == "Enable") return true;
            if ((string)res == "Disable") return false;
            Registry.SetValue(key, name, "Enable");
            return true;
        }
        private void CheckBox_Press(CheckBox checkBox)
        {
            // A checked box means the hint is turned off.
            if(checkBox.IsChecked.Value)
            {
                Registry.SetValue(key, name, "Disable");
            }
            else
            {
                Registry.SetValue(key, name, "Enable");
            }
        }
        /// <summary>
        /// Checked and unchecked events share one handler, which reads the box's current state.
        /// </summary>
        private void CheckBox_Enable(object sender, RoutedEventArgs e)
        {
            CheckBox_Press(sender as CheckBox);
        }
        private void CheckBox_Disable(object sender, RoutedEventArgs e)
        {
            CheckBox_Press(sender as CheckBox);
        }
    }
}
