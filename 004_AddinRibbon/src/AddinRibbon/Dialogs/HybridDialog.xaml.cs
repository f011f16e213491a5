/*
 * Modal dialog that explains the hybrid PDF option and lets the user turn resource sharing on or
 * off. The constructor stores the resource manager and the settings reader, fills the texts and
 * the image from resources, then sets the checkbox from HybridShareResources. OK writes the
 * checkbox back to the same settings object and closes the window. The window is its own
 * DataContext and raises PropertyChanged so bindings can refresh.
 */
using AddinRibbon.BrewerSettings;
using AddinRibbon.Utils;
using System;
using System.Diagnostics;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows;

namespace AddinRibbon.Dialogs
{
    /// <summary>
    /// Interaction logic for HybridDialog.xaml
    /// </summary>
    public partial class HybridDialog : Window, System.ComponentModel.INotifyPropertyChanged
    {
        private ResourceManager Manager;
        private SettingsReader BrewerSettings;

        public HybridDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            this.Manager = Manager;
            this.BrewerSettings = BrewerSettings;
            // DataContext is assigned before InitializeComponent, so markup bindings to this
            // window's properties have a source from the start.
            DataContext = this;
            InitializeComponent();
            LoadResources();
            // SetStatus runs after InitializeComponent because it writes into a named checkbox,
            // which exists only once the markup is loaded.
            SetStatus();
        }

        private void SetStatus()
        {
            HybridPdfShareResourcesCheckbox.IsChecked = this.BrewerSettings.HybridShareResources;
        }

        public void LoadResources()
        {
            // GetObject returns an object that is cast to System.Drawing.Bitmap and converted by
            // BitmapHelper for the image control; a resource of any other type makes the cast
            // throw InvalidCastException.
            this.LightBulb.Source = BitmapHelper.BitmapImageFactory(((System.Drawing.Bitmap)this.Manager.GetObject("LightBulb_Simple")));
            this.Title = this.Manager.GetString("HybridPDFInfo_Title");
            this.HintTitle.Text = this.Manager.GetString("HybridPDFInfo_HintTitle");
            this.HintBody.Text = this.Manager.GetString("HybridPDFInfo_HintBody");
            this.ButtonOKContent.Text = this.Manager.GetString("General_OK");
            this.ButtonCancelContent.Text = this.Manager.GetString("General_Cancel");
            this.ButtonInfo.Text = this.Manager.GetString("HybridPDFInfo_ButtonInfo");
            this.HybridPdfShareResourcesCheckbox.Content = this.Manager.GetString("HybridPDFInfo_ZUGFeRD_ShareResources");
        }

        /// <summary>
        /// Disable Icon
        /// </summary>
        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        /// Property Changed Event Handler to have values auto-updated.
        /// </summary>
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(propertyName));
        }
        /// <summary>
        /// Notify the UI that all properties have changed (forces a refresh). "null" tells the event all attributes have changed
        /// </summary>
        public void NotifyAllPropertiesHaveChanged()
        {
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(null));
        }

        private void ButtonOKClick(object sender, RoutedEventArgs e)
        {
            // IsChecked is a nullable bool, so GetValueOrDefault stores an indeterminate (null)
            // state as false. Only the in-memory settings object is changed here; nothing in this
            // handler persists it.
            this.BrewerSettings.HybridShareResources = HybridPdfShareResourcesCheckbox.IsChecked.GetValueOrDefault();
            Close();
        }

        private void MoreInfoClick(object sender, RoutedEventArgs e)
        {
            // Process.Start hands the fixed help address to the shell's default handler, and the
            // dialog stays open.
            Process.Start("https://docs.example/examples/zugferd-inflate-fix/");
        }
    }
}
