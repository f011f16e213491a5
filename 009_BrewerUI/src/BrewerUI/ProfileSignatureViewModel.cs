/*
 * Exposes the signature settings of a SettingsModel to the view, mostly as pass-through properties
 * that read and write named model keys. Time stamp servers are read once from the connector's
 * TimeStampServers subkeys into an observable list, and the chosen one is stored by ID.
 * Certificate subject and issuer are held only in memory; at construction they are recovered by
 * looking up the stored serial number in the current user's personal store. Changes to the
 * certificate file or password raise a notice for CertificatePasswordIsCorrect so the validity
 * hint refreshes.
 */
using System;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI;
using MahApps.Metro.Controls.Dialogs;
using System.Collections.ObjectModel;
using System.Windows.Input;
using Microsoft.Win32;
using System.Text.RegularExpressions;
using System.Security.Cryptography.X509Certificates;

namespace BrewerUI
{
    internal class ProfileSignatureViewModel : ViewModelBase
    {
        public System.Windows.Input.ICommand GetCertificateFile { get; set; }
        /// <summary>
        /// Settings store shared with the view; persisted values go through its GetProperty and
        /// SetProperty by key name.
        /// </summary>
        private SettingsModel model_;

        // Certificate infos
        private string certSubject_ = "";
        /// <summary>
        /// Display names only, not persisted; empty until a certificate is matched or picked.
        /// </summary>
        private string certIssuer_ = "";

        Localization.ProxyFrameworkElement PasswordNotCorrectString;

        public ProfileSignatureViewModel(SettingsModel model)
        {
            model_ = model;
            // Re-raises PasswordNotCorrectHint whenever the localized text refreshes; the direct
            // call publishes the initial text.
            Localization.ProxyFrameworkElement.Builder(ref PasswordNotCorrectString, "ProfileSignatureWrongPassword", () => { UpdateTranslations(); }, false);
            UpdateTranslations();

            GetCertificateFile = new RelayCommand(GetCertificateFileRelay);

            TimeStampServers = new ObservableCollection<TimeStampServer>();
            TimeStampServers.CollectionChanged += TSSCollectionChanged;

            // Each subkey ID becomes one entry with URI, user and password; the ID links it to the
            // UsedTimeStampServer setting.
            foreach (string id in model_.Connector.getSubkeys("TimeStampServers"))
            {
                TimeStampServer tss = new TimeStampServer();
                tss.URI = model_.Connector.getProperty("TimeStampServers", id, "URI");
                tss.User = model_.Connector.getProperty("TimeStampServers", id, "User");
                tss.Password = model_.Connector.getProperty("TimeStampServers", id, "Password");
                tss.ID = id;
                TimeStampServers.Add(tss);
            }

            // Serials are compared as exact strings, and the first equal one wins; if none
            // matches, subject and issuer stay empty.
            var serial = CertificateSerialNumber;
            if (!string.IsNullOrWhiteSpace(serial))
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.CurrentUser);
                store.Open(OpenFlags.OpenExistingOnly);
                foreach (var cert in store.Certificates)
                {
                    if (cert.SerialNumber == serial)
                    {
                        setCertificateSubjectAndIssuer(cert);
                        break;
                    }
                }
                store.Close();
            }
        }

        public void setCertificateSubjectAndIssuer(X509Certificate2 cert)
        {
            // Takes the common name up to the next comma, e.g. "CN=Example CA, O=Org" gives
            // "Example CA"; a name without CN= leaves the previous value in place.
            var r = new Regex(@"CN=([^,]+)");
            
            //display CN
            var m = r.Match(cert.Issuer);
            if (m.Success)
                CertificateIssuer = m.Groups[1].Value;

            m = r.Match(cert.Subject);
            if (m.Success)
                CertificateSubject = m.Groups[1].Value;
		}

        private void TSSCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {

        }

        public ObservableCollection<TimeStampServer> TimeStampServers { get; set; }

        public TimeStampServer TimeStampServerSelected
        {
            get
            {
                // Falls back to the first server when no ID is stored or the stored ID matches no
                // entry, so it relies on the list holding at least one entry.
                string used = model_.GetProperty("UsedTimeStampServer").asString();
                if (string.IsNullOrWhiteSpace(used))
                {
                    return TimeStampServers[0];
                }
                else
                {
                    foreach (var tss in TimeStampServers)
                    {
                        if (tss.ID == used)
                            return tss;
                    }

                    return TimeStampServers[0];
                }
            }
            set
            {
                // Only the ID is stored; the getter resolves it against the list on each read.
                model_.SetProperty("UsedTimeStampServer", value.ID);
            }
        }
        public void GetCertificateFileRelay(System.Object Object)
        {
            // Setting CertificateFile already raises notices for the file and for password
            // validity.
            CertificateFile = UIHelper.FindCertificateFile();
            OnPropertyChanged("GetCertificateFileRelay");
        }

        private void UpdateTranslations()
        {
            OnPropertyChanged("PasswordNotCorrectHint");
        }

        /// <summary>
        /// Empty until the localized element has been built.
        /// </summary>
        public string PasswordNotCorrectHint { get { return PasswordNotCorrectString == null ? "" : PasswordNotCorrectString.Content; } }

        /// <summary>
        /// This and the Sign* properties write straight to the model without a change notice.
        /// </summary>
        public bool UseSignature
        {
            get { return model_.GetProperty("UseSignature").asBool(); }
            set { model_.SetProperty("UseSignature", value); }
        }

        public string LocationInput
        {
            get { return model_.GetProperty("SignLocation").asString(); }
            set { model_.SetProperty("SignLocation", value); }
        }

        public bool CertificatePasswordIsCorrect {
            get
            {
                // No certificate file means nothing to verify, so it counts as correct; otherwise
                // only a verification result of 0 counts, so a wrong password for a set file
                // yields false.
                return string.IsNullOrWhiteSpace(CertificateFile) || model_.verifyCertificatePassword(CertificateFile, CertificatePassword) == 0;
            }
        }

        public string ReasonInput
        {
            get { return model_.GetProperty("SignReason").asString(); }
            set { model_.SetProperty("SignReason", value); }
        }

        public string ContactInfoInput
        {
            get { return model_.GetProperty("SignContactInfo").asString(); }
            set { model_.SetProperty("SignContactInfo", value); }
        }

        public string CertificateFile
        {
            get { return model_.GetProperty("CertificateFile").asString(); }
            set
            {
                model_.SetProperty("CertificateFile", value);
                OnPropertyChanged("CertificateFile");
                OnPropertyChanged("CertificatePasswordIsCorrect");
            }
        }

        /// <summary>
        /// Backed by a field rather than the model, so each new view model rebuilds it from the
        /// serial number.
        /// </summary>
        public String CertificateSubject
        {
            get
            {
                return certSubject_;
            }
            set
            {
                certSubject_ = value;
                OnPropertyChanged("CertificateSubject");
            }
        }

        public String CertificateIssuer
        {
            get
            {
                return certIssuer_;
            }
            set
            {
                certIssuer_ = value;
                OnPropertyChanged("CertificateIssuer");
            }
        }

        public int CertificateType
        {
            get { return model_.GetProperty("CertificateType").asInt(); }
            set
            {
                model_.SetProperty("CertificateType", value);
                OnPropertyChanged("CertificateType");
            }
        }

        /// <summary>
        /// The persisted link to a store certificate; the constructor uses it to find the
        /// certificate again.
        /// </summary>
        public string CertificateSerialNumber
        {
            get { return model_.GetProperty("CertificateSerialNumber").asString(); }
            set
            {
                model_.SetProperty("CertificateSerialNumber", value);
                OnPropertyChanged("CertificateSerialNumber");
            }
        }

        /// <summary>
        /// Only the validity flag is notified; the view copies this value into the password box
        /// when it loads.
        /// </summary>
        public string CertificatePassword
        {
            get
            {
                return model_.GetProperty("CertificatePassword").asString();
            }
            set
            {
                model_.SetProperty("CertificatePassword", value);
				OnPropertyChanged("CertificatePasswordIsCorrect");
            }
        }

        public bool CertificatePasswordSetDuringCreation
        {
            get
            {
                return model_.GetProperty("CertificatePasswordSetDuringCreation").asBool();
            }
            set
            {
                model_.SetProperty("CertificatePasswordSetDuringCreation", value);
            }
        }
    }
}
