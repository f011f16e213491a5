/*
 * Code-behind for the signing page. The constructor binds the page to its view model and prepares
 * the hint and the three macro inputs for reason, contact info and location. A certificate reaches
 * the view model by one of two routes: a picker over the current user's personal store, which
 * writes subject, issuer and serial number, or a password box that is copied to and from the view
 * model by hand. An async handler for an expired certificate can open the global settings window
 * modally before it sets the certificate type.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using System.Windows.Interop;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using static BrewerUI.UIHelper;
using Alvavex.UI.Neo;
using System.Security.Cryptography.X509Certificates;
using System.Globalization;
using BrewerUI.GlobalSettings;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// Interaction logic for PageCertificate.xaml
    /// </summary>
    public partial class PageCertificate : UserControl, IProfilePage
    {
        ProxyFrameworkElement HintMessage;

        public PageCertificate(ProfileSettingsCertificateViewModel VM)
        {
            // DataContext and the VM field are set before InitializeComponent, so bindings and the
            // setup calls below already find the view model.
            DataContext = VM;
            this.VM = VM;
            InitializeComponent();

            ProxyFrameworkElement.Builder(ref HintMessage, BrewerUI.Properties.Resources.hintCertificate, UpdateHint, true);
            ReasonInput.UpdatePreview();
            ContactInfoInput.UpdatePreview();
            LocationInput.UpdatePreview();

            ReasonInput.SetupPredefinedMacroBlock(MyMacroBlockType.DigitalSignature, VM.Connector);
            ContactInfoInput.SetupPredefinedMacroBlock(MyMacroBlockType.DigitalSignature, VM.Connector);
            LocationInput.SetupPredefinedMacroBlock(MyMacroBlockType.DigitalSignature, VM.Connector);
        }

        private void UpdateHint()
        {
            ProfileSignatureHint.CustomContent = HintMessage.Content;
        }

        private void PasswordBoxLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if( sender is PasswordBox)
            {
                (sender as PasswordBox).Password = VM.CertificatePassword;
            }
        }
        /// <summary>
        /// PasswordBox.Password cannot be bound in WPF, so each change is copied to
        /// CertificatePassword here. Setting the box from code in PageSignatureLoaded also fires
        /// this handler and writes the same value back.
        /// </summary>
        private void PasswordChanged(object sender, System.Windows.RoutedEventArgs e)
        {
            if (sender is PasswordBox)
            {
                VM.CertificatePassword = (sender as PasswordBox).Password;
            }
        }

        private void Button_Click(object sender, System.Windows.RoutedEventArgs e)
        {
            WindowInteropHelper wih = new WindowInteropHelper(System.Windows.Window.GetWindow(this));

            X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
            store.Open(OpenFlags.OpenExistingOnly);
            X509Certificate2Collection certCollection = store.Certificates;

            // Define a list to store certificates that need to be removed
            List<X509Certificate2> certsToRemove = new List<X509Certificate2>();

            // Iterate over the collection to find certificates without a private key
            foreach (X509Certificate2 cert in certCollection)
            {
                // Certificates without a private key are collected here and removed after the
                // loop, because removing them inside it would change the collection while it is
                // being enumerated. Such certificates cannot sign, so the picker lists only the
                // rest.
                if (!cert.HasPrivateKey)
                {
                    certsToRemove.Add(cert);
                }
            }

            // Remove the identified certificates from the collection
            certCollection.RemoveRange(certsToRemove.ToArray());

            // The window handle makes the picker owned by this page's window. With single
            // selection it returns one certificate, or none when cancelled, and the count check
            // skips the second case.
            X509Certificate2Collection certs =
                X509Certificate2UI.SelectFromCollection(certCollection, BrewerUI.Properties.Resources.ResourceManager.GetString("selectCertificate", CultureInfo.InstalledUICulture), "",
                               X509SelectionFlag.SingleSelection, wih.Handle);

            if (certs.Count == 1)
            {
                X509Certificate2 certificate = certs[0];

                VM.setCertificateSubjectAndIssuer(certificate);
                VM.CertificateSerialNumber = certificate.SerialNumber;
            }
            store.Close();
        }

        /// <summary>
        /// This runs only when the page sits in a WindowNeo, since the dialog needs one as host. A
        /// result of 0, the first button, opens the global settings window modally through
        /// WindowHelper, which is held only while it is open. Whatever the answer, CertificateType
        /// is then set to 1.
        /// </summary>
        public async void ALVAVEXCertificateExpiredNeedsUpdated()
        {
            WindowNeo Window = System.Windows.Window.GetWindow(this) as WindowNeo;
            if (Window == null) return;

            if (await DialogOverlay.ShowErrorMessage(Window, PublicVoidProxyElements.Peek("msgLicenseExpiredSignTitle"),
                                               PublicVoidProxyElements.Peek("msgLicenseExpiredSign"),
                                               PublicVoidProxyElements.Peek("msgGoToUpdates"),
                                               null, null) == 0)
            {
                GlobalSettingsWindow _globalSettings = new(this.VM.Model, System.Windows.Window.GetWindow(this));
                WindowHelper = new(_globalSettings, System.Windows.Window.GetWindow(this));
                WindowHelper.ShowAndWait();
                WindowHelper = null;
            }

            VM.CertificateType = 1;
        }
        private void PageSignatureLoaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // On every load the saved password is put back into the file certificate box, and then
            // the view model rechecks its active state.
            FileCertPassword.Password = VM.CertificatePassword;
            VM.ReviewActiveState();
        }

        /// INTERFACE: IProfilePage ////////////////////////////////////////////
        public string LocalizedTitle
        {
            get { return VM.LocalizedTitle; }
        }

        ProfileSettingsCertificateViewModel VM;
        ShowAndWaitHelper WindowHelper;
    }
}
