using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Runtime.CompilerServices;
using System.Text.RegularExpressions;
using System.Windows.Controls;
using System.Windows.Input;
using System.Security.Cryptography.X509Certificates;
using System.Collections.Specialized;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// View model for the PDF signature page; every signature setting is read from and written to
    /// the profile model on each access, so only the subject, issuer, name, expiry date and enabled
    /// flag live in this object.
    /// </summary>
    public class ProfileSettingsCertificateViewModel : ViewModelBase, ICard, INotifyPropertyChanged
    {
        private ProxyFrameworkElement PasswordNotCorrectString = null;
        
        public const string TitleKey = "ProfileEditorPDFSignature";
        private PageCertificate InternalView = null;
        public SettingsModel Model;
        private DateTime? alvavexExpiringDateTime = null;
        private bool InternalALVAVEXCertificateExpired = false;
        private string CertificateSubjectInternal;
        private string CertificateIssuerInternal;
        private string UnhandledFormat { get; set; } = "";
        public ICommand GetCertificateFile { get; set; }

        private bool InternalIsEnabled = true;


        public ProfileSettingsCertificateViewModel(SettingsModel model)
        {
            Model = model;

            // The wrong-password hint is built before the first translation pass so
            // PasswordNotCorrectHint has content as soon as the view binds.
            ProxyFrameworkElement.Builder(ref PasswordNotCorrectString, "ProfileEditorPDFSignatureHintWrongPassword", UpdateTranslations, false);
            UpdateTranslations();
            
            GetCertificateFile = new RelayCommand(GetCertificateFileRelay);
            TimeStampServers = new ObservableCollection<TimeStampServer>();
            TimeStampServers.CollectionChanged += this.TSSCollectionChanged;

            // Each subkey under "o" becomes one timestamp server, with its ID set to the subkey;
            // the property getter matches the stored default against these IDs.
            foreach (String uid in Model.Connector.getSubkeys("o"))
            {
                TimeStampServer tss = new TimeStampServer();
                tss.URI = Model.Connector.getProperty("o", uid, "t");
                tss.User = Model.Connector.getProperty("o", uid, "u");
                tss.Password = Model.Connector.getProperty("o", uid, "p");
                tss.ID = uid;
                TimeStampServers.Add(tss);
            }

            // Subject and issuer are not stored in the profile, so they are recovered by finding
            // the certificate whose serial number equals the stored value in the current user's
            // personal store; with no match both stay null.
            var localCertSerial = CertificateSerialNumber;
            if (!string.IsNullOrWhiteSpace(localCertSerial))
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                // OpenExistingOnly means the store is not created if it is missing; Open then
                // throws instead.
                store.Open(OpenFlags.ReadOnly | OpenFlags.OpenExistingOnly);
                foreach (X509Certificate2 item in store.Certificates)
                {
                    if (item.SerialNumber == localCertSerial)
                    {
                        setCertificateSubjectAndIssuer(item);
                        break;
                    }
                }
                store.Close();
            }
        }

        public Setting Setting
        {
            get
            {
                return new Setting("ProfileEditorPDFSignature", GetLocalizeDescription(), '\ueb95', false);
            }
        }
        private string GetLocalizeDescription()
        {
            // Type 0 is the built-in certificate, 1 one from the user store and 2 a
            // password-protected file; any other type gives an empty description.
            if (IsActive)
                switch (CertificateType)
                {
                    case 0:
                        return (string)PublicVoidProxyElements.Peek("ProfileEditorPDFSignatureCertificateALVAVEX");
                    case 1:
                        return CertificateName;
                    case 2:
                        return Path.GetFileName(CertificateFile);
                    default:
                        return "";
                }
            return (string)PublicVoidProxyElements.Peek("ProfileEditorGenericDisabledLabel");
        }

        public string CurrentUnhandledFormat
        {
            get { return string.Format((string)PublicVoidProxyElements.Peek("ProfileEditorGenericDisabledFormat"), UnhandledFormat); }
        }

        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageCertificate(this);
                }
                return InternalView;
            }
        }

        public bool IsActive
        {
            get
            {
                return UseSignature;
            }
            set
            {
                UseSignature = value;
            }
        }

        public bool IsEnabled
        {
            get
            {
                return InternalIsEnabled;
            }
            set
            {
                if (InternalIsEnabled != value)
                {
                    InternalIsEnabled = value;
                    OnPropertyChanged(nameof(IsEnabled));
                }
            }
        }

        /// <summary>
        /// Besides answering, this sets IsEnabled and UnhandledFormat as side effects, so the
        /// card's state follows the last format passed in.
        /// </summary>
        public bool Handles(Enum format)
        {
            if (format is FormatInvoice)
            {
                var fmt = (FormatInvoice)format;
                switch (fmt)
                {
                    case FormatInvoice.ZUGFeRD_1_Facturx_1:
                    case FormatInvoice.XRechnung_2_3:
                    case FormatInvoice.XRechnung_3_0:
                        // These three invoice formats turn signing off for the page; other invoice
                        // formats fall through and enable it again.
                        IsEnabled = false;
                        UnhandledFormat = fmt.GetEnumDescription();
                        return false;
                    default:
                        break;
                }
            }
            else if(format is FormatImageOutput)
            {
                var fmt = (FormatImageOutput)format;
                // Every image output format disables the page.
                IsEnabled = false;
                UnhandledFormat = fmt.GetEnumDescription();
                return false;

            }
            IsEnabled = true;
            return true;
        }

        public void setCertificateSubjectAndIssuer( X509Certificate2 cert )
        {
            // The lazy match stops at the first comma, so a CN that is the last component of the
            // name, with no comma after it, is not matched and the old value is kept.
            Regex commonNameRegex = new Regex( "CN=(.+?),");

            Match match = commonNameRegex.Match(cert.Issuer);
            if( match.Success)
                CertificateIssuer = match.Groups[1].Value;

            match = commonNameRegex.Match(cert.Subject);
            if (match.Success)
                CertificateSubject = match.Groups[1].Value;

            // With no friendly name the issuer's CN is shown as the name, which can be null if the
            // issuer had no CN match.
            CertificateName = string.IsNullOrEmpty(cert.FriendlyName) ? CertificateIssuer : cert.FriendlyName;
        }

        void TSSCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }
        public ObservableCollection<TimeStampServer> TimeStampServers { get; set; }
        public SettingsConnector Connector { get { return Model.Connector; } }

        public TimeStampServer TimeStampServerSelected
        {
            get
            {
                // An empty stored ID selects and saves the first server, so the list must hold at
                // least one entry or indexing throws.
                string storedId = Model.GetProperty("tss_default_id").asString();
                if (String.IsNullOrWhiteSpace(storedId))
                {
                    Model.SetProperty<TimeStampServer>("tss_default_id", TimeStampServers[0]);
                    return TimeStampServers[0];
                }
                foreach (TimeStampServer server in TimeStampServers)
                {
                    if (server.ID == storedId)
                    {
                        return server;
                    }
                }
                // A stored ID that matches no server also falls back to the first, but unlike the
                // empty case this is not written back.
                return TimeStampServers[0];
            }
            set
            {
                Model.SetProperty("tss_default_id", value.ID);
            }
        }

        /// <summary>
        /// The command parameter is ignored; the setter already stores the path and rechecks the
        /// active state.
        /// </summary>
        public void GetCertificateFileRelay(object Object)
        {
            this.CertificateFile = UIHelper.FindCertificateFile();
            this.OnPropertyChanged("CertificateFile");
        }

        private void UpdateTranslations()
        {
            OnPropertyChanged(nameof(PasswordNotCorrectHint));
        }

        public string PasswordNotCorrectHint
        {
            get
            {
                if (PasswordNotCorrectString == null)
                {
                    return "";
                }
                return PasswordNotCorrectString.Content;
            }
        }

        public bool UseSignature 
        {
            get
            {
                return this.Model.GetProperty("pdf_use_signature").asBool();
            }
            set
            {
                this.Model.SetProperty("pdf_use_signature", value);
            }
        }

        public string LocationInput
        {
            get
            {
                return Model.GetProperty("arw_location").asString();
            }
            set
            {
                Model.SetProperty("arw_location", value);
            }
        }

        /// <summary>
        /// Only a file certificate is checked; an empty path counts as correct. Result codes other
        /// than the two handled here count as correct too.
        /// </summary>
        public bool CertificatePasswordIsCorrect
        {
            get
            {
                if( !string.IsNullOrWhiteSpace( CertificateFile ) )
                {
                    string certFile = CertificateFile;
                    string certPass = CertificatePassword;
                    int err = Model.verifyCertificatePassword(certFile, certPass );
                    switch(err)
                    {
                        default:
                            break;
                        case 20042:
                            // Reading this property rebuilds the hint text for the failure found,
                            // so the hint always shows the cause from the last check.
                            ProxyFrameworkElement.Builder(ref PasswordNotCorrectString, "ProfileEditorPDFSignatureHintWrongPassword", UpdateTranslations, false);
                            OnPropertyChanged(nameof(PasswordNotCorrectHint));
                            return false;
                        case 20057:
                            ProxyFrameworkElement.Builder(ref PasswordNotCorrectString, "ProfileEditorPDFSignatureHintRenewCertificate", UpdateTranslations, false);
                            OnPropertyChanged(nameof(PasswordNotCorrectHint));
                            return false;
                    }
                }
                return true;
            }
        }

        /// <summary>
        /// The expiry date is parsed once and cached; later calls only compare it with the current
        /// time.
        /// </summary>
        public void CheckIfALVAVEXCertificateExpired()
        {
            if (!alvavexExpiringDateTime.HasValue)
            {
                string AlvavexCertExpiringDateString = Model.getALVAVEXZertExpiringDate();
                // The expected form is "dd.MM.yyyy HH:mm:ss", split on a space, dots and colons;
                // for example "31.12.2025 23:59:00" gives December 31, 2025, 23:59:00. Parts that
                // are not numbers make int.Parse throw.
                string[] expireSplitted = AlvavexCertExpiringDateString.Split(' ');
                if (expireSplitted.Length == 2)
                {
                    string[] expireDate = expireSplitted[0].Split('.');
                    string[] expireTime = expireSplitted[1].Split(':');
                    if (expireDate.Length == 3 && expireTime.Length == 3)
                    {
                        alvavexExpiringDateTime = new DateTime(int.Parse(expireDate[2]), int.Parse(expireDate[1]), int.Parse(expireDate[0]), int.Parse(expireTime[0]), int.Parse(expireTime[1]), int.Parse(expireTime[2]));
                    }
                }
                if (!alvavexExpiringDateTime.HasValue)
                {
                    // A date that cannot be parsed is set to yesterday, so the certificate is
                    // treated as expired.
                    alvavexExpiringDateTime = DateTime.Today.AddDays(-1);
                }
            }
            // The parsed local value is compared with UtcNow, and equality counts as expired.
            if (DateTime.Compare(alvavexExpiringDateTime.Value, DateTime.UtcNow) <= 0)
            {
                ALVAVEXCertificateExpired = true;
                if (InternalView != null)
                {
                    (View as PageCertificate).ALVAVEXCertificateExpiredNeedsUpdated();
                }
                else
                {
                    // An expired result needs the page to exist so it can be told to update;
                    // calling this before View was first read throws.
                    throw new NotSupportedException("AlvavexPdfBrewer: At this time, View must not be null.");
                }
            }
            else
            {
                ALVAVEXCertificateExpired = false;
            }
        }


        public bool ALVAVEXCertificateExpired
        {
            get
            {
                return InternalALVAVEXCertificateExpired;
            }
            set
            {
                if (value != InternalALVAVEXCertificateExpired)
                {
                    InternalALVAVEXCertificateExpired = value;
                    OnPropertyChanged(nameof(ALVAVEXCertificateExpired));
                }
            }
        }

        public string ReasonInput
        {
            get
            {
                return Model.GetProperty("arw_reason").asString();
            }
            set
            {
                Model.SetProperty("arw_reason", value);
            }
        }

        public string ContactInfoInput
        {
            get
            {
                return Model.GetProperty("arw_contactinfos").asString();
            }
            set
            {
                Model.SetProperty("arw_contactinfos", value);
            }
        }

        public string CertificateFile
        {
            get
            {
                return Model.GetProperty("ads_pfx_file").asString();
            }
            set
            {
                Model.SetProperty("ads_pfx_file", value);
                // The change event uses the setting key, not the property name, so bindings to
                // CertificateFile only update through the event raised by the command.
                OnPropertyChanged("ads_pfx_file");
                OnPropertyChanged("CertificatePassword");
                ReviewActiveState();
            }
        }

        public string CertificateSubject
        {
            get
            {
                return CertificateSubjectInternal;
            }
            set
            {
                CertificateSubjectInternal = value;
                OnPropertyChanged(nameof(CertificateSubject));
            }
        }

        public string CertificateIssuer
        {
            get
            {
                return CertificateIssuerInternal;
            }
            set
            {
                CertificateIssuerInternal = value;
                OnPropertyChanged(nameof(CertificateIssuer));
            }
        }

        public string CertificateName
        {
            get; set;
        }

        public int CertificateType
        {
            get
            {
                return Model.GetProperty("zer_cert_store_type").asInt();
            }
            set
            {
                // Choosing a certificate turns signing on first; ReviewActiveState then turns it
                // off again if the choice cannot be used.
                UseSignature = true;
                Model.SetProperty("zer_cert_store_type", value);
                OnPropertyChanged("zer_cert_store_type");
                ReviewActiveState();
            }
        }

        public string CertificateSerialNumber
        {
            get
            {
                return Model.GetProperty("ads_thumbprint").asString();
            }
            set
            {
                UseSignature = true;
                Model.SetProperty("ads_thumbprint", value);
                OnPropertyChanged("ads_thumbprint");
                ReviewActiveState();
            }
        }

        public string CertificatePassword
        {
            get
            {
                return Model.GetProperty("ads_pfx_password").asString();
            }
            set
            {
                UseSignature = true;
                Model.SetProperty("ads_pfx_password", value);
                OnPropertyChanged(nameof(CertificatePassword));
                ReviewActiveState();
            }
        }

        /// <summary>
        /// This only ever clears UseSignature, never sets it: the built-in certificate needs a
        /// valid expiry date, the store certificate a serial number, and the file a path and a
        /// password that passes the check.
        /// </summary>
        public void ReviewActiveState()
        {
            if( UseSignature)
            {
                switch (CertificateType)
                {
                    case 0:
                        CheckIfALVAVEXCertificateExpired();
                        UseSignature = !ALVAVEXCertificateExpired;
                        break;
                    case 1:
                        this.UseSignature = !string.IsNullOrWhiteSpace(CertificateSerialNumber);
                        break;
                    case 2:
                        // The password check runs only when a path is set, because the && stops
                        // first.
                        this.UseSignature = !string.IsNullOrWhiteSpace(CertificateFile) && CertificatePasswordIsCorrect;
                        break;
                    default:
                        break;
                }
            }
            OnPropertyChanged(nameof(UseSignature));
        }
        public Func<string, string> TranslatorProxy
        {
            get { return (proxyFuncParam) => (string)PublicVoidProxyElements.Peek(proxyFuncParam); }
        }

        public override string LocalizedTitle
        {
            get { return (string)PublicVoidProxyElements.Peek("ProfileEditorPDFSignature"); }
        }
    }
}
