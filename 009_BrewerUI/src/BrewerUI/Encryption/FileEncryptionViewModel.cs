/*
 * Exposes a password with change notification, text lookup functions and fixed info texts for the
 * file encryption view.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;
using System;
using System.Collections.ObjectModel;

namespace BrewerUI.Encryption
{
    public class FileEncryptionViewModel : ViewModelBase
    {
        string InternalPassword = R.Core.Zero;
        public string Password
        {
            get { return InternalPassword; }
            set
            {
                // Notification is raised only on an actual change, so setting the same value twice
                // raises it once.
                if (InternalPassword != value)
                {
                    InternalPassword = value;
                    OnPropertyChanged(R.Crypt.Password);
                }
            }
        }

        /// <summary>
        /// Replaceable lookup; by default it returns the element stored under the key, cast to
        /// string.
        /// </summary>
        public Func<String, String> Translator { get; set; } =
            (String Key) => (String)PublicVoidProxyElements.Peek(Key);

        /// <summary>
        /// Always performs the default lookup, even if Translator has been replaced.
        /// </summary>
        public Func<String, String> TranslatorProxy => (String proxyFuncParam) => (String)PublicVoidProxyElements.Peek(proxyFuncParam);

        public String InfoTitle { get; set; } = R.Crypt.About1;
        public ObservableCollection<InfoComment> InfoComments { get; set; } = new ObservableCollection<InfoComment>()
        {
            new InfoComment(R.Crypt.About2),
        };

        public String AllowedCharacters { get; set; } = R.Crypt.AllowedCharacters;

    }
}
