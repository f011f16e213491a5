/*
 * Hosts the digital-signature settings page by building a ProfileSignatureViewModel over the
 * shared SettingsModel as its data context and wiring localized hint text, macro-capable text
 * inputs and a password box to it. The password box is synced by hand in both directions, since
 * its password is not bound. Turning the signature on while either password encryption flag is set
 * makes the user choose between the two. The certificate button picks a certificate from the
 * current user's personal store and saves its serial number in the model.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI;
using MahApps.Metro.Controls.Dialogs;
using System.Security;
using System.Security.Permissions;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Interop;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for ProfileSignature.xaml
    /// </summary>
    public partial class ProfileSignature : UserControl
    {
        Localization.ProxyFrameworkElement HintMessage;
        SettingsModel Model;

        public ProfileSignature(SettingsModel model)
        {
            Model = model;

            // Set before InitializeComponent so bindings created while loading the XAML already
            // find the view model.
            this.DataContext = new ProfileSignatureViewModel(model);

            InitializeComponent();

            Localization.ProxyFrameworkElement.Builder(ref HintMessage, "ProfileSignatureHint", () => { UpdateHint(); }, true);

            // Named controls exist only after InitializeComponent, so preview and macro setup for
            // the three inputs must follow it.
            ReasonInput.UpdatePreview();
            ContactInfoInput.UpdatePreview();
            LocationInput.UpdatePreview();

            ReasonInput.SetupPredefinedMacroBlock(MyMacroBlockType.DigitalSignature, model.Connector);
            ContactInfoInput.SetupPredefinedMacroBlock(MyMacroBlockType.DigitalSignature, model.Connector);
            LocationInput.SetupPredefinedMacroBlock(MyMacroBlockType.DigitalSignature, model.Connector);
        }

        private void UpdateHint()
        {
            ProfileSignatureHint.HintBoxText = HintMessage.Content;
        }

        private void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Keeps the hint element's visibility equal to the page's own.
            HintMessage.IsVisible = this.IsVisible;
        }

        private void PasswordBoxLoaded(object sender, RoutedEventArgs e)
        {
            // The password is not data-bound, so on load the stored certificate password is copied
            // into the box.
            if (sender is CustomPasswordBox)
            {
                (sender as CustomPasswordBox).SecuredPassword.Password =
                    ((ProfileSignatureViewModel)DataContext).CertificatePassword;
            }
        }

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            // Reverse of PasswordBoxLoaded: each edit is written back, which makes the view model
            // re-raise CertificatePasswordIsCorrect.
            if (sender is CustomPasswordBox)
            {
                ((ProfileSignatureViewModel)DataContext).CertificatePassword =
                    (sender as CustomPasswordBox).SecuredPassword.Password;
            }
        }

        private async void ProfileSignatureToggleChecked(object sender, RoutedEventArgs e)
        {
            // The dialog appears only when at least one encryption flag is set; otherwise checking
            // the toggle needs no extra step.
            if (Model.GetProperty("EncryptOwnerPasswordEnabled").asBool() ||
                Model.GetProperty("EncryptUserPasswordEnabled").asBool())
            {
                var result = await DialogManager.ShowMessageAsync(Window.GetWindow(this) as MahApps.Metro.Controls.MetroWindow,
                    Localization.PublicVoidProxyElements.Peek("GlobalInformation"),
                    Localization.PublicVoidProxyElements.Peek("ProfileSignatureEncryptionDependency"),
                    MessageDialogStyle.AffirmativeAndNegative,
                    new MahApps.Metro.Controls.Dialogs.MetroDialogSettings()
                    {
                        AffirmativeButtonText = Localization.PublicVoidProxyElements.Peek("GlobalYes"),
                        NegativeButtonText = Localization.PublicVoidProxyElements.Peek("GlobalNo")
                    });

                // answer: yes - switch off encryption, no - keep encryption and drop the digital signature
                if (result == MessageDialogResult.Affirmative)
                {
                    // Both flags are cleared so no password encryption remains alongside the
                    // signature.
                    Model.SetProperty("EncryptOwnerPasswordEnabled", false);
                    Model.SetProperty("EncryptUserPasswordEnabled", false);
                }
                else if (result == MessageDialogResult.Negative)
                    // negative, just uncheck and reset to standard value
                    ProfileSignatureToggle.IsChecked = false;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // set the window, that Windows opens modaly on this window (cannot use MessageDialogs, when signing)
            WindowInteropHelper helper = new WindowInteropHelper(Window.GetWindow(this));

            // Current user's personal store; OpenExistingOnly opens it without creating it if
            // absent.
            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection collection = store.Certificates;

            // remove all certificates without a private key because signing
            // requires a private key so that certificates without any cannot be
            // used. So there's no need to show them.
            {
                // Collected into a separate list first so the collection is not changed while it
                // is being enumerated.
                var toRemove = new List<X509Certificate2>();
                foreach (var cert in collection)
                {
                    if (!cert.HasPrivateKey)
                        toRemove.Add(cert);
                }
                collection.RemoveRange(toRemove.ToArray());
            }

            Localization.LocalizeConverter loc = new Localization.LocalizeConverter();

            // Shows the system certificate picker as a modal child of this window through its
            // native handle; with SingleSelection the result holds one certificate, or none if the
            // user cancels.
            X509Certificate2Collection scollection = X509Certificate2UI.SelectFromCollection(collection, (string)loc.Convert("SignWindowsStoreSelectionTitle", null, null, null), "", X509SelectionFlag.SingleSelection, helper.Handle);
            if (scollection.Count == 1)
            {
                // Subject and issuer are only displayed; the serial number is what gets persisted
                // and is used to find the certificate again later.
                X509Certificate2 cert = scollection[0];
                ((ProfileSignatureViewModel)DataContext).setCertificateSubjectAndIssuer(cert);
                ((ProfileSignatureViewModel)DataContext).CertificateSerialNumber = cert.SerialNumber;
            }

            store.Close();
        }
    }
}
