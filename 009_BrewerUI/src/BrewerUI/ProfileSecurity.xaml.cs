/*
 * User control for PDF security settings that can run in two modes. Given a SettingsModel, it
 * builds a ProfileSecurityViewModel and applies profile dependency checks when encryption is
 * switched on. Given a ready view model, such as the file-encrypt one, model_ stays null and those
 * checks are skipped. usedAsPostOption and usedAsContextMenu hide the header, toggle and hint when
 * the control is embedded elsewhere. Enabling encryption on a profile first settles a conflict
 * with digital signatures through a yes/no dialog. It then hands off to DependencyHandler, which
 * either sets a PDF version or undoes the toggle.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Alvavex.UI;
using BrewerUI.EditorPages;
using BrewerUI.Utils;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for ProfileSecurity.xaml
    /// </summary>
    public partial class ProfileSecurity : UserControl, IPostOptionInterface
    {

        /// <summary>
        /// Localized hint proxy; UpdateHint copies its content into the hint box, and
        /// PageIsVisibleChanged keeps its visibility in step with the control.
        /// </summary>
        private Localization.ProxyFrameworkElement HintMessage;
        private SettingsModel model_;
        private ProfileSecurityAbstractViewModel VM;

       
        private void UpdateHint()
        {
            ProfileSecuritHint.HintBoxText = HintMessage.Content;
        }
        
        
        public ProfileSecurity(SettingsModel model)
        {
            model_ = model;
            // DataContext is assigned before InitializeComponent, so XAML bindings resolve against
            // VM as soon as they are created.
            VM = new ProfileSecurityViewModel(model);
            DataContext = VM;
            InitializeComponent();
            Localization.ProxyFrameworkElement.Builder(ref HintMessage,"ProfileSecurityHintMessage", UpdateHint, true); 
        }
        
        public ProfileSecurity(ProfileSecurityAbstractViewModel ViewModel)
        {
            // With no model, SecurityChecked does nothing, and the supplied view model alone
            // decides where values are stored.
            model_ = null;
            VM = ViewModel;
            DataContext = VM;
            InitializeComponent();
            Localization.ProxyFrameworkElement.Builder(ref HintMessage, "ProfileSecurityHintMessage", UpdateHint, true);
        }

        public void usedAsPostOption()
        {
            this.ProfileSecurityToggle.Visibility = Visibility.Collapsed;
            this.ProfileSecurityAskForPassword.Visibility = Visibility.Collapsed;
            this.ProfileSecurityTitle.Visibility = Visibility.Collapsed;
            this.ProfileSecurityHeadSpace.Visibility = Visibility.Collapsed;
            this.ProfileSecurityTitle.Visibility = Visibility.Collapsed;
            // Post-option mode shows the second title in place of the first and leaves the
            // settings panel's enabled state as it is.
            this.ProfileSecurityTitle2.Visibility = Visibility.Visible;
            this.ProfileSecuritHint.Visibility = Visibility.Collapsed;
        }

        public void usedAsContextMenu()
        {
            this.ProfileSecurityToggle.Visibility = Visibility.Collapsed;
            this.ProfileSecurityAskForPassword.Visibility = Visibility.Collapsed;
            this.ProfileSecurityTitle.Visibility = Visibility.Collapsed;
            this.ProfileSecurityHeadSpace.Visibility = Visibility.Collapsed;
            this.ProfileSecurityTitle.Visibility = Visibility.Collapsed;
            this.ProfileSecuritHint.Visibility = Visibility.Collapsed;
            this.ProfileSecurityBottomSeparator.Visibility = Visibility.Collapsed;
            // Context-menu mode enables the settings panel unconditionally, because the hidden
            // toggle can no longer be used to turn it on.
            this.ProfileSecuritySettingsPanel.IsEnabled = true;
        }

        private void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the hint proxy's visibility in step with this control.
            HintMessage.IsVisible = IsVisible;
        }
        /// <summary>
        /// Acts only for a model-backed control and only when the toggle ends up checked;
        /// unchecking does nothing here.
        /// </summary>
        private async void SecurityChecked(object sender, RoutedEventArgs e)
        {
            if (this.model_!=null)
            {
                if (ProfileSecurityToggle.IsChecked == true)
                {
                    // Encryption and a digital signature are treated as conflicting, so the user
                    // is asked whether to turn the signature off.
                    if (model_.GetProperty("UseSignature").asBool())
                    {
                        var returnvalue = await MahApps.Metro.Controls.Dialogs.DialogManager.ShowMessageAsync(
                            System.Windows.Window.GetWindow(this) as MahApps.Metro.Controls.MetroWindow,
                            (string)Localization.PublicVoidProxyElements.Peek("GlobalInformation"),
                            (string)Localization.PublicVoidProxyElements.Peek("ProfileSecurityDigitalSignatureDependency"),
                               MahApps.Metro.Controls.Dialogs.MessageDialogStyle.AffirmativeAndNegative,
                            new MahApps.Metro.Controls.Dialogs.MetroDialogSettings
                            {
                                AffirmativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("GlobalYes"),
                                NegativeButtonText = (string)Localization.PublicVoidProxyElements.Peek("GlobalNo")
                            });
                        switch (returnvalue)
                        {
                            case MahApps.Metro.Controls.Dialogs.MessageDialogResult.Negative:
                                {
                                    ProfileSecurityToggle.IsChecked = false;
                                    // Unchecking alone does not refresh bindings, so all
                                    // properties are re-announced to re-read the model's values.
                                    VM.NotifyAllPropertiesHaveChanged();
                                    return;
                                }
                            case MahApps.Metro.Controls.Dialogs.MessageDialogResult.Affirmative:
                                {
                                    // Only an explicit yes clears the signature. Any other dialog
                                    // result falls through to the dependency check with
                                    // UseSignature unchanged.
                                    model_.SetProperty("UseSignature", false);
                                    break;
                                }
                        }
                    }
                    
                    // The first callback writes the suggested PdfVersion into the model, and the
                    // second reverts the toggle and refreshes bindings. HandleDependency decides
                    // which of them runs.
                    Utils.DependencyHandler.HandleDependency(
                        System.Windows.Window.GetWindow(this) as MahApps.Metro.Controls.MetroWindow,
                        model_,
                        (PdfVersion BestMatch) =>
                        {
                            model_.SetProperty("PdfVersion", BestMatch);
                        },
                        () =>
                        {
                            ProfileSecurityToggle.IsChecked = false;
                            VM.NotifyAllPropertiesHaveChanged();
                        },
                        Utils.DependencyHandler.Encryption,
                        false);
                }
            }
            
        }
    }
}
