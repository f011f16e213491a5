/*
 * Holds the message, icon and colour that a toast view binds to, raising PropertyChanged through
 * each private setter. UpdateToastValues sets the message. SetType picks an icon constant and gets
 * a brush from the GetInfoColor delegate passed in, looked up by a resource key name. Two
 * read-only properties choose a close caption and a message text by the current thread's culture
 * LCID from static tables. When the LCID has no entry, they fall back to general localization
 * entries.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Media;

namespace Alvavex.UI
{
    public class CustomToastNeoViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Starts with the generic toast text until UpdateToastValues replaces it.
        /// </summary>
        private string ToastMessageInternal = Strings.Main.Localization.Dictionary["ToastGenericMessage"];
        private string ToastIconInternal = IconNeo.FILE;
        /// <summary>
        /// Supplied by the creator and called only from SetType with a key name; the returned brush
        /// is stored as given.
        /// </summary>
        private Func<string, SolidColorBrush> GetInfoColor;

        public CustomToastNeoViewModel(Func<string, SolidColorBrush> GetInfoColor)
        {
            this.GetInfoColor = GetInfoColor;
        }

        public string ToastMessage
        {
            get => ToastMessageInternal; private set
            {
                ToastMessageInternal = value;
                OnPropertyChanged("ToastMessage");
            }
        }

        /// <summary>
        /// Null until SetType is called with one of the four handled types.
        /// </summary>
        private SolidColorBrush ToastInfoColorInternal;
        public SolidColorBrush ToastInfoColor
        {
            get => ToastInfoColorInternal; private set
            {
                ToastInfoColorInternal = value;
                OnPropertyChanged("ToastInfoColor");
            }
        }

        public string ToastIcon
        {
            get => ToastIconInternal; private set
            {
                ToastIconInternal = value;
                OnPropertyChanged("ToastIcon");
            }
        }

        /// <summary>
        /// The culture is read on each get, but no PropertyChanged is raised for it. A binding
        /// therefore sees a culture change only when it reads the property again.
        /// </summary>
        public string ToastCloseLocalization
        {
            get
            {
                if (ToastCloseLocalizationDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string buttonText))
                {
                    return buttonText;
                }

                return Strings.Main.Localization.Dictionary["Close"];
            }
        }

        public string ToastMessageLocalization
        {
            get
            {
                if (ToastMessageLocalizationDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string toastText))
                {
                    return toastText;
                }

                return Strings.Main.Localization.Dictionary["ToastLocalizationNotFound"];
            }
        }

        public void UpdateToastValues(string Message)
        {
            ToastMessage = Message;
        }

        /// <summary>
        /// Each case sets the icon and the colour together; a value outside the four cases changes
        /// neither. Information uses the red key and Error uses the dark red key.
        /// </summary>
        public void SetType(ToastType Type)
        {
            switch (Type)
            {
                case ToastType.Success:
                    ToastIcon = IconNeo.CHECK;
                    ToastInfoColor = GetInfoColor("alvavexViewerGreenColor");
                    break;
                case ToastType.Information:
                    ToastIcon = IconNeo.INFORMATION;
                    ToastInfoColor = GetInfoColor("alvavexViewerRedColor");
                    break;
                case ToastType.Warning:
                    ToastIcon = IconNeo.WARNING;
                    ToastInfoColor = GetInfoColor("alvavexViewerYellowColor");
                    break;
                case ToastType.Error:
                    ToastIcon = IconNeo.CLOSE;
                    ToastInfoColor = GetInfoColor("alvavexViewerDarkRedColor");
                    break;
                default: 
                    break;
            }
        }

        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public event PropertyChangedEventHandler PropertyChanged;

        #region Localizations

        /* The localization tags are from microsoft learn: https://learn.microsoft.com/en-us/openspecs/office_standards/ms-oe376/6c085406-a698-4e12-9d4d-c3b0ee3dbc4a
         */
        private static Dictionary<int, string> ToastCloseLocalizationDict = new Dictionary<int, string>
        {
            {1031, Strings.Main.Localization.Dictionary["ToastClose_1031"]},
            {1034, Strings.Main.Localization.Dictionary["ToastClose_1034"]},
            {1041, Strings.Main.Localization.Dictionary["ToastClose_1041"]},
            {1049, Strings.Main.Localization.Dictionary["ToastClose_1049"]},
            {2052, Strings.Main.Localization.Dictionary["ToastClose_2052"]},
            {2070, Strings.Main.Localization.Dictionary["ToastClose_2070"]},
        };

        /// <summary>
        /// Filled once, when the type is first used. Both tables therefore hold the strings that
        /// the localization dictionary returned at that moment, keyed by LCID.
        /// </summary>
        private static Dictionary<int, string> ToastMessageLocalizationDict = new Dictionary<int, string>
        {
            {1031, Strings.Main.Localization.Dictionary["ToastMessage_1031"]},
            {1034, Strings.Main.Localization.Dictionary["ToastMessage_1034"]},
            {1041, Strings.Main.Localization.Dictionary["ToastMessage_1041"]},
            {1049, Strings.Main.Localization.Dictionary["ToastMessage_1049"]},
            {2052, Strings.Main.Localization.Dictionary["ToastMessage_2052"]},
            {2070, Strings.Main.Localization.Dictionary["ToastMessage_2070"]},
        };

        #endregion Localizations
    }
}
