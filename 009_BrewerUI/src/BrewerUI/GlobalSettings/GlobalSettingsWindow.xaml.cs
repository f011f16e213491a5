/*
 * Shows a settings window whose left-hand list switches the right-hand pane between settings
 * pages, all built from one shared SettingsModel. The constructor reads the connector properties
 * to hide disabled menu items and picks the update page, or the language page if updates are off,
 * as the first page. Each selection replaces ViewModel.ContentWindow with a new page, and the
 * ContentControl bound to it shows that page. On closing, the model is saved once, and if the
 * theme differs from its value at opening, a theme statistic is counted and synced first.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Alvavex.CommandLine;
using Alvavex.Log;
using Alvavex.Log.Config;
using BrewerUI.Localization;
using Alvavex.UI.Neo;
using System.ComponentModel;
using Alvavex.Infrastructure;
using Alvavex.Feedback;
using Alvavex.PackageManager.CommandLine;
using System.Net.Http;
using System.Windows.Threading;
using Alvavex.UI;
using Alvavex.WebServices.Connector;
using BrewerUI.Licensing;

namespace BrewerUI.GlobalSettings
{
    public partial class GlobalSettingsWindow : WindowNeo
    {
        /// <summary>
        /// Only ContentWindow is read from this view model; assigning it is the only way the window
        /// changes page.
        /// </summary>
        private GlobalSettingsViewModel ViewModel;
        /// <summary>
        /// Name of the list item whose page is shown; it is compared with item.Name, so the Key
        /// constants must equal the list items' x:Name values for pages to switch.
        /// </summary>
        private string CurrentWindow;
        private SettingsModel model_;
        /// <summary>
        /// Stays null for windows built through the one- or two-argument constructors, because only
        /// the three-argument constructor sets it.
        /// </summary>
        private Action callback_;

        /// <summary>
        /// Guards WindowClosing so the model is saved and the statistic counted at most once, even
        /// if Closing is raised again.
        /// </summary>
        private bool AlreadySaved;
        /// <summary>
        /// Read before any page exists, so it holds the theme as it was when the window opened.
        /// </summary>
        private string initialTheme_;

        private ProxyFrameworkElement ProxyTitle;

        public GlobalSettingsWindow(SettingsModel model, Window window, Action callback) : this(model)
        {
            Owner = window;
            callback_ = callback;
        }

        public GlobalSettingsWindow(SettingsModel model, Window window) : this(model)
        {
            Owner = window;
        }

        public GlobalSettingsWindow(SettingsModel model)
        {
            model_ = model;
            initialTheme_ = model.Connector.getProperty(Key.THEME);

            CurrentWindow = Key.GLOBALSETTINGS_MENU_UPDATE;

            ViewModel = new GlobalSettingsViewModel();
            // The first page is built here, before InitializeComponent, so the bound
            // ContentControl shows it as soon as it loads.
            ViewModel.ContentWindow = new SettingsUpdate(model);
            DataContext = ViewModel;

            // The named list items exist only after this call, so all visibility changes must come
            // after it.
            InitializeComponent();

            // CurrentWindow is set before IsSelected, so when the language item's Selected event
            // reaches MenuItemSelected it returns early and does not rebuild the page just created
            // here.
            if(!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_UPDATE_ENABLED))
            {
                GlobalSettingsUpdate.Visibility = Visibility.Collapsed;
                // Built without callback_, unlike the language page created from the menu, because
                // this runs before the chained constructors assign it.
                ViewModel.ContentWindow = new SettingsLanguage(model);
                CurrentWindow = Key.GLOBALSETTINGS_MENU_LANGUAGE;
                GlobalSettingsLanguage.IsSelected = true;
            }
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_LICENSE_ENABLED))
            {
                GlobalSettingsLicense.Visibility = Visibility.Collapsed;
            }
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_STATISTICS_ENABLED))
            {
                GlobalSettingsStatistics.Visibility = Visibility.Collapsed;
            }
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_EXTENSIONS_ENABLED))
            {
                GlobalSettingsExtensions.Visibility = Visibility.Collapsed;
            }
            // Explorer is also hidden for driverless setups, and the window then shrinks to a
            // fixed height.
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_EXPLORER_ENABLED) || Utils.Setup.IsDriverless)
            {
                GlobalSettingsExplorer.Visibility = Visibility.Collapsed;
                Height = 487;
            }
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_ADDINS_ENABLED))
            {
                GlobalSettingsAddins.Visibility = Visibility.Collapsed;
            }
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_PROXY_ENABLED))
            {
                GlobalSettingsProxy.Visibility = Visibility.Collapsed;
            }
            if (!model.Connector.getPropertyAsBool(Key.GLOBALSETTINGS_MENU_FEEDBACK_ENABLED))
            {
                GlobalSettingsFeedback.Visibility = Visibility.Collapsed;
            }
            // If config forbids to modify theme, "theme" menu item is hidden
            if (model.Connector.propertyIsLocked(Key.THEME))
            {
                GlobalSettingsTheme.Visibility = Visibility.Collapsed;
            }

            // ProxyTitle is passed by reference so the builder can assign the field that
            // UpdateTitle reads.
            ProxyFrameworkElement.Builder(ref ProxyTitle, Key.GLOBALSETTINGS_TITLE, UpdateTitle, true);
        }

        private void UpdateTitle()
        {
            // The title is the brand name with ProxyTitle's content appended.
            Title = model_.Connector.getProperty(Key.BRAND_NAME) + ProxyTitle.Content;
        }

        /// <summary>
        /// Shared handler for every list item's Selected event.
        /// </summary>
        void MenuItemSelected(object sender, RoutedEventArgs e)
        {
            var item = sender as ListBoxItem;
            if (item == null)
            {
                return;
            }
            // Don't reload window if selected tab is already loaded
            if (CurrentWindow == item.Name)
            {
                return;
            }
            // Every switch builds a fresh page, so nothing from an earlier visit to a page is kept
            // in the view model; all pages get the same model_, which WindowClosing saves.
            CurrentWindow = item.Name;

                if (item.Name == Key.GLOBALSETTINGS_MENU_UPDATE)
                {
                    ViewModel.ContentWindow = new SettingsUpdate(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_LANGUAGE)
                {
                    // Only the language page receives the caller's callback.
                    ViewModel.ContentWindow = new SettingsLanguage(model_, callback_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_LICENSE)
                {
                    ViewModel.ContentWindow = new SettingsLicense(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_STATISTICS)
                {
                    ViewModel.ContentWindow = new SettingsStatistics(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_ABOUT)
                {
                    ViewModel.ContentWindow = new SettingsAbout(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_FEEDBACK)
                {
                    ViewModel.ContentWindow = new SettingsFeedback(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_EXTENSIONS)
                {
                    ViewModel.ContentWindow = new SettingsExtensions(model_);
                }
                else if (item.Name == Key.GLOBALSETTINGS_MENU_EXPLORER)
                {
                    ViewModel.ContentWindow = new SettingsExplorer(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_ADDINS)
                {
                    ViewModel.ContentWindow = new SettingsAddins(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_PROXY)
                {
                    ViewModel.ContentWindow = new SettingsProxy(model_);
                } else if (item.Name == Key.GLOBALSETTINGS_MENU_THEME)
                {
                    ViewModel.ContentWindow = new SettingsTheme(model_);
                }
        }

        private void WindowClosing(object sender, CancelEventArgs e)
        {
            if (!AlreadySaved)
            {
                if(initialTheme_ != model_.Connector.getProperty(Key.THEME))
                {
                    // The key is the theme statistic prefix plus the lower-cased new theme, so a
                    // switch to a theme named "Dark" counts under the prefix followed by "dark".
                    model_.Connector.incStat(Key.STATS_THEME + model_.Connector.getProperty(Key.THEME).ToLower());
                    model_.Connector.syncStats();
                }
                model_.Save();
                AlreadySaved = true;
            }           
        }

        public Func<string, string> TranslatorProxy
        {
            get
            {
                // Each get returns a new delegate that looks the key up through
                // PublicVoidProxyElements.Peek; the cast throws if the lookup returns something
                // other than a string or null.
                return new Func<string, string>(proxyFuncParam => (string)PublicVoidProxyElements.Peek(proxyFuncParam));
            }
        }
    }
}
