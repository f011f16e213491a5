/*
 * Supplies the security options for encrypting a single file, implementing
 * ProfileSecurityAbstractViewModel. The seven permission flags read and write "FileToEncryptPerm…"
 * connector keys, the same keys EncryptJobEntry sends. The two passwords live only in private
 * fields, and each change raises the separate Subscriber event. It also provides a localized info
 * title and list, a translation delegate, and the set of characters allowed in passwords.
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using Alvavex.UI;

namespace BrewerUI
{
    public class FileEncryptSecurityViewModel : ProfileSecurityAbstractViewModel
    {
        private SettingsConnector Connector;
        private string UserPasswordInternal = "";
        private string OwnerPasswordInternal = "";

        /// <summary>
        /// A plain auto-property, not stored on the connector.
        /// </summary>
        public override bool AskForPassword { get; set; }

        /// <summary>
        /// Starts true, so encryption is on from the moment the view model is created.
        /// </summary>
        public override bool UseEncryption { get; set; } = true;

        /// <summary>
        /// Separate from ViewModelBase notification and raised only by the password setters. The
        /// empty property name follows the usual convention for "all properties changed".
        /// </summary>
        public event PropertyChangedEventHandler Subscriber;

        private string InternalInfoTitle = "";

        public FileEncryptSecurityViewModel(SettingsConnector Connector)
        {
            this.Connector = Connector;
            // Assigned through the InfoTitle setter, so a change notification fires during
            // construction.
            InfoTitle = (string)Localization.PublicVoidProxyElements.Peek("ProfileSecurityInfoTitle");
            InfoComments = new ObservableCollection<InfoComment>()
            {
                new InfoComment((string) Localization.PublicVoidProxyElements.Peek("ProfileSecurityInfoAnyCharacter")),
            };
        }


        public override string UserPassword
        {
            get => UserPasswordInternal;
            set
            {
                UserPasswordInternal = value;
                Subscriber?.Invoke(this, new PropertyChangedEventArgs(""));

            }
        }

        public override string OwnerPassword
        {
            get => OwnerPasswordInternal; 
            set
            {
                OwnerPasswordInternal = value;
                Subscriber?.Invoke(this, new PropertyChangedEventArgs(""));
            }
        }


        public override bool Printing
        {
            get => Connector.getPropertyAsBool("FileToEncryptPermPrint");
            set => Connector.setProperty("FileToEncryptPermPrint", value);
        }
        /// <summary>
        /// Bound to the modify permission key.
        /// </summary>
        public override bool ChangeDocument
        {
            get => Connector.getPropertyAsBool("FileToEncryptPermModify");
            set => Connector.setProperty("FileToEncryptPermModify", value);
        }

        /// <summary>
        /// Bound to the annotations permission key.
        /// </summary>
        public override bool Comment
        {
            get => Connector.getPropertyAsBool("FileToEncryptPermAnnotations");
            set => Connector.setProperty("FileToEncryptPermAnnotations", value);
        }



        public override bool CopyContents
        {
            get => Connector.getPropertyAsBool("FileToEncryptPermCopy");
            set => Connector.setProperty("FileToEncryptPermCopy", value);
        }
        /// <summary>
        /// Bound to the content-access permission key.
        /// </summary>
        public override bool ReadAloud
        {

            get => Connector.getPropertyAsBool("FileToEncryptPermContentAccess");
            set => Connector.setProperty("FileToEncryptPermContentAccess", value);
        }

       
        public override bool FillInForms
        {
            get => Connector.getPropertyAsBool("FileToEncryptPermFillFormnFields");
            set => Connector.setProperty("FileToEncryptPermFillFormnFields", value);
        }


      
        /// <summary>
        /// Bound to the assemble permission key.
        /// </summary>
        public override bool EditOperations
        {
            get => Connector.getPropertyAsBool("FileToEncryptPermAssemble");
            set => Connector.setProperty("FileToEncryptPermAssemble", value);
        }
        /// <summary>
        /// Builds a new delegate on every get. Each call looks up its argument as a localization
        /// key and casts the result to string.
        /// </summary>
        public System.Func<string, string> TranslatorProxy => new System.Func<string, string>((proxyFuncParam) =>
        {
            return (string)Localization.PublicVoidProxyElements.Peek(proxyFuncParam);
        });
        public string InfoTitle
        {
            get => InternalInfoTitle;
            set
            {
                InternalInfoTitle = value;
                OnPropertyChanged("InfoTitle");
            }
        }
        public ObservableCollection<InfoComment> InfoComments { get; set; }
        /// <summary>
        /// Every printable ASCII character from '!' to '~' in order, space excluded; the quote and
        /// backslash appear escaped.
        /// </summary>
        public string AllowedCharacters => "!\"#$%&'()*+,-./0123456789:;<=>?@ABCDEFGHIJKLMNOPQRSTUVWXYZ[\\" +
            "]^_`abcdefghijklmnopqrstuvwxyz{|}~";
    }
}
