/*
 * Binds the password-protection settings view model and shows a localized hint that follows the
 * page's visibility. Execute supplies an action that warns the user when the view model says the
 * best version is not in use. usedAsPostOption turns the page into its post-option form by hiding
 * the user-facing parts and enabling the password box.
 */
#pragma warning disable CS1591

namespace BrewerUI.EditorPages
{
    using BrewerUI.Localization;
    using BrewerUI.ProfileEditor;
    using Alvavex.UI.Neo;
    using System;
    using System.CodeDom.Compiler;
    using System.Windows;
    using System.Windows.Controls;

    public partial class PageEncryption : UserControl, IPreAction, IPostOptionInterface, IProfilePage
    {
        #region ProxyFrameworkElements
        private ProxyFrameworkElement HintMessage;
        #endregion

        public Action<Window> Execute
        {
            get
            {
                // The async lambda is wrapped as an Action<Window>, so the caller regains control
                // at the first await, not when the dialog closes. The message text is formatted
                // with VM.CurrentPDFVersion.
                return new Action<Window>(async Window =>
                {
                    if (!VM.UsingBestVersion)
                    {
                        await DialogOverlay.ShowInformationMessage(Window as WindowNeo,
                            string.Format((string)PublicVoidProxyElements.Peek(BrewerUI.Properties.Resources.PopUpEncryptionMessage), VM.CurrentPDFVersion),
                            (string)PublicVoidProxyElements.Peek(BrewerUI.Properties.Resources.PopUpEncryptionHeadline));
                    }
                });
            }
        }

        public string LocalizedTitle
        {
            get
            {
                return VM.LocalizedTitle;
            }
        }

        public PageEncryption(ProfileSettingsEncryptionViewModel VM)
        {
            // VM is set before InitializeComponent so Execute and LocalizedTitle can use it as
            // soon as the page exists.
            this.VM = VM;
            this.DataContext = VM;
            this.InitializeComponent();
            ProxyFrameworkElement.Builder(ref HintMessage, BrewerUI.Properties.Resources.ProfileEncyptionHint, UpdateHint, true);
        }

        private ProfileSettingsEncryptionViewModel VM;

        private void UpdateHint()
        {
            ProfileSecuritHint.CustomContent = HintMessage.Content;
        }

        /// <summary>
        /// Loads the locked info from the used profile first, then collapses the ask-for-password
        /// panel, the hint, the user label and the password-same text. Setting IsEnabledPasswordBox
        /// enables UserPasswordPanel through its binding.
        /// </summary>
        public void usedAsPostOption()
        {
            VM.SetLockedInfoFromUsedProfile();

            ProfileSecurityAskForPasswordPanel.Visibility = Visibility.Collapsed;
            ProfileEncryptionTitlePostOptions.Visibility = Visibility.Visible;

            ProfileSecuritHint.Visibility = Visibility.Collapsed;
            ProfileSecurityUserLabel.Visibility = Visibility.Collapsed;
            ProfileSecurityUserLabel.IsEnabled = false;
            ProfilePasswordSame.Visibility = Visibility.Collapsed;
            ProfilePasswordSame.IsEnabled = false;
            VM.IsEnabledPasswordBox = true;
        }

        private void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            HintMessage.IsVisible = this.IsVisible;
        }
    }
}
#pragma warning restore 1591
