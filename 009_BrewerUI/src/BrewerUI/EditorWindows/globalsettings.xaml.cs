/*
 * A settings window where a column of radio buttons picks which settings page fills the content
 * area. The constructor builds the view model, sets it as DataContext before InitializeComponent,
 * and then hides menu entries whose visibility flags, read through model.Connector, are not "1".
 * MenuItemClick maps the clicked button's Name to a freshly built page and assigns it to
 * ViewModel.ContentWindow. CurrentWindow records which entry is shown. OK calls model_.Save and
 * then closes, while Cancel only closes.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BrewerUI.GlobalSettings;
using MahApps.Metro.Controls;
using MahApps.Metro.Controls.Dialogs;

namespace BrewerUI.EditorWindows
{
    public partial class GlobalSettings : MetroWindow
    {
        #region members

        private GlobalSettingsViewModel ViewModel;
        /// <summary>
        /// Holds the XAML Name of the entry whose page is shown, so these strings must match the
        /// radio button names that MenuItemClick compares against.
        /// </summary>
        private string CurrentWindow;
        #endregion

        private SettingsModel model_;
        /// <summary>
        /// Passed only to SettingsLanguage pages opened from the menu, and null when a constructor
        /// without a callback was used.
        /// </summary>
        private Action callback_;

        #region construction

        /// <summary>
        /// this(model) runs first, so the pages and menu visibility are already set up before Owner
        /// and the callback are assigned.
        /// </summary>
        public GlobalSettings(SettingsModel model, Window window, Action callback) : this(model)
        {
            Owner = window;
            callback_ = callback;
        }     
        

        public GlobalSettings(SettingsModel model, Window window) : this(model)
        {
            Owner = window;
        }


        public GlobalSettings(SettingsModel model)
        {
            model_ = model;
            CurrentWindow = "GlobalSettingsUpdate";
            ViewModel = new GlobalSettingsViewModel();
            // The update page is the default and is replaced below when its menu entry is hidden.
            ViewModel.ContentWindow = new SettingsUpdate(model);
            DataContext = ViewModel;
            InitializeComponent();

            // When the update entry is hidden, the language page becomes the starting page and its
            // button is checked, so the menu and the content agree.
            if (!model.Connector.getPropertyAsBool("EditGlobalsUpdateVisibility"))
            {
                GlobalSettingsUpdate.Visibility = Visibility.Collapsed;
                ViewModel.ContentWindow = new SettingsLanguage(model);
                CurrentWindow = "GlobalSettingsLanguage";
                GlobalSettingsLanguage.IsChecked = true;
            }

            if (!model.Connector.getPropertyAsBool("EditGlobalsLicenseVisibility"))
            {
                GlobalSettingsLicense.Visibility = Visibility.Collapsed;
            }

            if (!model.Connector.getPropertyAsBool("EditGlobalsStatisticVisibility"))
            {
                GlobalSettingsStatistics.Visibility = Visibility.Collapsed;
            }

            if (!model.Connector.getPropertyAsBool("EditGlobalsExtensionsVisibility"))
            {
                GlobalSettingsExtensions.Visibility = Visibility.Collapsed;
            }
        }

        #endregion

        #region eventhandling

        private void MenuItemClick(Object sender, RoutedEventArgs e)
        {
            RadioButton menuButton;
            if ((menuButton = sender as RadioButton) == null)
                return;
            // Clicking the entry that is already shown returns here and keeps the current page
            // object instead of building a new one.
            if (CurrentWindow == menuButton.Name)
                return;
            CurrentWindow = menuButton.Name;

            // Each switch builds a new page from model_. A Name that matches no branch leaves
            // ContentWindow unchanged even though CurrentWindow was already updated.
            if (menuButton.Name == "GlobalSettingsUpdate")
            {
                ViewModel.ContentWindow = new SettingsUpdate(model_);
            }
            else if (menuButton.Name == "GlobalSettingsLanguage")
            {
                ViewModel.ContentWindow = new SettingsLanguage(model_,callback_);
            }
            else if (menuButton.Name == "GlobalSettingsLicense")
            {
                ViewModel.ContentWindow = new SettingsLicense(model_);
            }
            else if (menuButton.Name == "GlobalSettingsStatistics")
            {
                ViewModel.ContentWindow = new SettingsStatistics(model_);
            }
            else if (menuButton.Name == "GlobalSettingsAbout")
            {
                ViewModel.ContentWindow = new SettingsAbout(model_);
            }
            else if (menuButton.Name == "GlobalSettingsFeedback")
            {
                ViewModel.ContentWindow = new SettingsFeedback(model_);
            }
            else if (menuButton.Name == "GlobalSettingsExtensions")
            {
                ViewModel.ContentWindow = new SettingsExtensions(model_);
            }
        }

        private void CancelClick(Object sender, RoutedEventArgs e)
        {
            Close();
        }

        #endregion

        private void GlobalSettingsOK_Click(object sender, RoutedEventArgs e)
        {
            // Save runs before Close, and the Cancel path never calls Save.
            model_.Save();
            Close();
        }
    }
}
