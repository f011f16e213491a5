/*
 * Shows a settings dialog whose logo and texts come from a ResourceManager and whose single
 * checkbox edits the HybridShareResources value of a SettingsReader. The constructor loads the
 * texts and the current value. The OK button writes the checkbox state back and closes, so closing
 * the window any other way leaves the setting unchanged. A separate link button opens an external
 * target through the shell.
 */
using System;
using System.Diagnostics;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.CompilerServices;
using AddinRibbon.Native;
using AddinRibbon.Utils;
using AddinRibbon.BrewerSettings;
using App.Strings;

namespace AddinRibbon.Dialogs
{
    /// <summary>
    /// Interaction logic for HybridDialog.xaml
    /// </summary>
    public partial class HybridDialog : Window, INotifyPropertyChanged
    {

        private readonly ResourceManager _resourcemanager;
        private readonly SettingsReader _settingsReader;

        public HybridDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            _resourcemanager = Manager;
            _settingsReader = BrewerSettings;
            // Bindings in the markup resolve against this window's own properties.
            DataContext = this;
            InitializeComponent();
            // Both loaders write to named controls, so they must run after InitializeComponent has
            // created them.
            LoadResources();
            LoadBrewerSettings();
        }

        private void LoadBrewerSettings()
        {
            ShareResourcesCheckBox.IsChecked = _settingsReader.HybridShareResources;
        }

        public void LoadResources()
        {
            // The resource object is cast to a System.Drawing Bitmap and converted for the WPF
            // Image; a resource of any other type throws InvalidCastException here.
            LogoImage.Source = BitmapConverter.ToBitmapImage((Bitmap)_resourcemanager.GetObject(StringTable.Text128()));
            Title = _resourcemanager.GetString(StringTable.dG());
            TitleTextBlock.Text = _resourcemanager.GetString(StringTable.Text131());
            SubtitleTextBlock.Text = _resourcemanager.GetString(StringTable.dg());
            VersionTextBlock.Text = _resourcemanager.GetString(StringTable.Text133());
            DetailTextBlock.Text = _resourcemanager.GetString(StringTable.Text134());
            NoteTextBlock.Text = _resourcemanager.GetString(StringTable.dH());
            ShareResourcesCheckBox.Content =_resourcemanager.GetString(StringTable.dh());
        }

        private void Window_SourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }


        public event PropertyChangedEventHandler PropertyChanged;
        internal virtual void OnPropertyChanged([CallerMemberName] String propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// A null property name tells WPF bindings that every property on this object may have
        /// changed.
        /// </summary>
        public void NotifyAllPropertiesHaveChanged()
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }


        private void Button_OKClicked(object sender, RoutedEventArgs e)
        {

            // IsChecked is a nullable bool; the indeterminate state (null) is stored as false.
            _settingsReader.HybridShareResources = ShareResourcesCheckBox.IsChecked ?? false;
            Close();

        }

        private void ExternLink_Click(object sender, RoutedEventArgs e)
        {
            Process.Start(StringTable.dI());
        }

    }
}
