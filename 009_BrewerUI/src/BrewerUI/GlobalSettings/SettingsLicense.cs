/*
 * The view model loads user and key from the settings model's license, checks them through
 * CheckLicense, and exposes validity, expiry and a status brush that the page's XAML binds to. The
 * page's Loaded handler runs the first check. SetLicenseClick prompts for a user and key and feeds
 * them through UpdateLicenseValues. Only when the result is valid does it store them and ask the
 * connector for version info. Expiry is judged by comparing the key with a stored
 * last-expiration-check value, which saving blanks and which is reread after the connector call.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BrewerModelDotNet;
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using System.ComponentModel;
using BrewerUI.Localization;

namespace BrewerUI.GlobalSettings
{
    /// <summary>
    /// LicenseValid and LicenseExpired have private setters that raise nothing, so every change to
    /// them is followed by NotifyUI to refresh the bindings.
    /// </summary>
    class SettingsLicensetViewModel : ViewModelBase
    {
        private SettingsModel model_;
        private String key_;
        private String user_;
        private bool changed_;
        /// <summary>
        /// Used for its Resources, where the status brushes are looked up, and to find the host
        /// window for dialogs.
        /// </summary>
        private UserControl userControl_;

        public const string TitleKey = "SettingsLicenseTitle";
        public const string DescriptionKey = "SettingsLicenseBusiness";

        internal SettingsLicensetViewModel(SettingsModel model, UserControl u)
        {
            model_ = model;
            License license = model_.GetLicense();
            key_ = license.Key;
            user_ = license.User;
            userControl_ = u;
        }

        public bool LicenseValid { get; private set; }
        public bool LicenseNotValid { get { return !LicenseValid; } }
        public bool LicenseExpired { get; private set; }

        public Brush LicenseInfoBrush
        {
            get
            {
                // Invalid and expired both show NotOkColor; the as cast yields null if the
                // resource is not a SolidColorBrush.
                if (!LicenseValid || LicenseExpired)
                    return userControl_.Resources["NotOkColor"] as SolidColorBrush;
                return userControl_.Resources["OkColor"] as SolidColorBrush;
            }
        }

        public String User
        {
            get { return user_; }
            private set { user_ = value; changed_ = true; checkValid(); }
        }

        public String Key
        {
            get { return key_; }
            private set { key_ = value; changed_ = true; checkValid(); }
        }

        public void CheckStatusWithServer()
        {
            model_.Connector.execute("ALVAVEXVersionInfo");
            LicenseExpired = CheckLicenseExpired();
            // Expiry is reread only after the connector's version-info command, and NotifyUI then
            // pushes it to the bindings.
            NotifyUI();
        }

        public void SetLicenseCurrent(string user, string key)
        {
            model_.SetProperty("ALVAVEXUserLicense", user);
            model_.SetProperty("ALVAVEXKeyLicense", key);
            // Blanking the last-expiration-check value means CheckLicenseExpired reports false for
            // this key until that value is written again.
            model_.SetProperty("ALVAVEXConnectorLastExpirationCheck", "");
            model_.Save();
        }

        public bool SetLicenseForAll(string user, string key)
        {
            SetLicenseCurrent(user, key);
            // Returns what the model's SetLicense reports; the caller shows a warning when it is
            // false.
            return model_.SetLicense(user, key, true);
        }

        /// <summary>
        /// Each setter runs checkValid itself, so the new user is first checked against the old
        /// key, then both new values together, then once more by the explicit call.
        /// </summary>
        public void UpdateLicenseValues(String user, String key)
        {
            User = user;
            Key = key;
            checkValid();
        }

        public async void checkValid()
        {
            bool valid = false;
            // A key shorter than 16 characters or a missing user skips CheckLicense and counts as
            // invalid; for example, a 15-character key never reaches the check.
            if (key_.Length >= 16 && !String.IsNullOrEmpty(user_))
            {
                // The key is lowercased in place, so the bound Key shows the lowercase form
                // afterwards.
                key_ = key_.ToLower();
                int ret =  model_.CheckLicense(user_, key_);
                // Only a result of 1 counts as valid; 2 shows the bad-key warning, and any other
                // value is invalid without a message.
                if (ret == 1)
                    valid = true;
                else if (ret == 2)
                    await DialogOverlay.ShowMessage(System.Windows.Window.GetWindow(userControl_) as WindowNeo,PublicVoidProxyElements.Peek("GlobalWarning"), PublicVoidProxyElements.Peek("LicenseBadKey"), PublicVoidProxyElements.Peek("GlobalError"));
            }

            else
                valid = false;

            if (valid && changed_)
            {
                changed_ = false;
            }

            // When both values are empty, the blanks are written back through SetLicenseCurrent,
            // which also saves the model.
            if(user_.Length == 0 && key_.Length == 0)
                SetLicenseCurrent(User, Key);

            // Expiry is evaluated only for a valid key, so an invalid one is never shown as
            // expired.
            if(valid)
                LicenseExpired = CheckLicenseExpired();
            else
                LicenseExpired = false;

            LicenseValid = valid;
            NotifyUI();
        }

        private void NotifyUI()
        {
            OnPropertyChanged("LicenseExpired");
            OnPropertyChanged("LicenseInfoBrush");
            OnPropertyChanged("LicenseValid");
            OnPropertyChanged("LicenseNotValid");
            OnPropertyChanged("User");
            OnPropertyChanged("Key");
        }

        private bool CheckLicenseExpired()
        {
            // ClearCache forces a fresh read of the stored value. A match with the key as given or
            // with dashes removed, ignoring case, counts as expired; for example, key ab-cd
            // matches a stored ABCD.
            model_.ClearCache("ALVAVEXConnectorLastExpirationCheck");
            string current = model_.GetProperty("ALVAVEXConnectorLastExpirationCheck").asString();
            return string.Equals(current, Key, StringComparison.OrdinalIgnoreCase) ||
                string.Equals(current, Key.Replace("-", ""), StringComparison.OrdinalIgnoreCase);
        }

        public override String LocalizedTitle { get { return PublicVoidProxyElements.Peek("SettingsTitle"); } }
        public override String LocalizedDescription { get { return PublicVoidProxyElements.Peek("SettingsLicenseDescription1") + PublicVoidProxyElements.Peek("SettingsLicenseDescription2"); } }
    }

    public partial class SettingsLicense : UserControl
    {
        private SettingsLicensetViewModel VM;

        public SettingsLicense(SettingsModel model)
        {
            VM = new SettingsLicensetViewModel(model, this);
            DataContext = VM;
            InitializeComponent();
            // The first check waits for Loaded so Window.GetWindow can find the host window for
            // any warning dialog.
            this.Loaded += SettingsLicense_Loaded;
        }

        private void SettingsLicense_Loaded(object sender, RoutedEventArgs e)
        {
            (DataContext as SettingsLicensetViewModel).checkValid();
        }

        private void BuyLicenseKey(object sender, RoutedEventArgs e)
        {
            Process.Start("https://www.pdfvendor.example/ecommercev2/");
        }

        private async void SetLicenseClick(object sender, RoutedEventArgs e)
        {
            // The inputs are prefilled with the current user and key, and any result other than
            // Button3 is treated as a confirmation.
            var resp = await DialogOverlay.ShowMultipleInput(System.Windows.Window.GetWindow(this) as WindowNeo, 
                PublicVoidProxyElements.Peek("SettingsLicenseMultipleInputTitle"), PublicVoidProxyElements.Peek("LicenseInputTitle"), new List<OverlayTextInput>
                {
                    new OverlayTextInput(PublicVoidProxyElements.Peek("UserEmail") + ":", VM.User),
                    new OverlayTextInput(PublicVoidProxyElements.Peek("LicenseKey") + ":", VM.Key)
                }, PublicVoidProxyElements.Peek("GlobalSetCurrent"), PublicVoidProxyElements.Peek("GlobalSetAll"), PublicVoidProxyElements.Peek("GlobalCancel"));

            if (resp.OverlayResult != DialogOverlayResult.Button3)
            {
                // Trimming keeps stray spaces in pasted values from failing the length and license
                // checks.
                var txtUser = resp.Texts[0].Trim();
                var txtKey = resp.Texts[1].Trim();
                VM.UpdateLicenseValues(txtUser, txtKey);

                // Nothing is stored unless the entered pair passed checkValid.
                if (VM.LicenseValid)
                {
                    switch (resp.OverlayResult)
                    {
                        // Button1 also pushes the pair through SetLicenseForAll and warns when the
                        // model rejects it; Button2 stores it only through SetLicenseCurrent.
                        case DialogOverlayResult.Button1:

                            VM.SetLicenseCurrent(txtUser,txtKey);
                            if(!VM.SetLicenseForAll(txtUser, txtKey))
                                await DialogOverlay.ShowMessage(System.Windows.Window.GetWindow(this) as WindowNeo, PublicVoidProxyElements.Peek("GlobalWarning"), PublicVoidProxyElements.Peek("LicenseBadKeyMAnual"), PublicVoidProxyElements.Peek("GlobalError"));
                            VM.CheckStatusWithServer();

                            break;
                        case DialogOverlayResult.Button2:

                            VM.SetLicenseCurrent(txtUser, txtKey);
                            VM.CheckStatusWithServer();
                            break;
                    }

                }

                SettingsLicenseValidLic.Text = VM.LicenseValid ? PublicVoidProxyElements.Peek("LicenseVaild") : PublicVoidProxyElements.Peek("GlobalInvalid");
                // Focus moves to the status box so the result of the attempt is brought into view.
                SettingsLicenseValidLic.Focus();
            }
        }
    }
}
