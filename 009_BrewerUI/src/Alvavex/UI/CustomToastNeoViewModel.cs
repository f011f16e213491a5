/*
 * Holds the message, icon glyph and accent brush that a toast view binds to, and raises
 * PropertyChanged whenever one of them is set so the bindings refresh. The caller supplies a
 * function that turns a hex color string into a brush. SetType chooses the icon and passes a fixed
 * color to that function, and UpdateToastValues replaces the message. Two read-only properties
 * give close-button text and default-message text for the current thread's culture.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading;

// ReSharper disable once CheckNamespace
namespace Alvavex.UI
{
    public class CustomToastNeoViewModel : INotifyPropertyChanged
    {
        /// <summary>
        /// Set by the constructor and called only from SetType, with a "#RRGGBB" string; the caller
        /// decides how the brush is built.
        /// </summary>
        private Func<string, SolidColorBrush> GetInfoColor;
        /// <summary>
        /// Stays null until SetType is called with one of the four handled types.
        /// </summary>
        private SolidColorBrush ToastInfoColorInternal;
        private string ToastMessageInternal = "default message";
        private string ToastIconInternal = "&#xE001;";
        public CustomToastNeoViewModel(Func<string, SolidColorBrush> GetInfoColor)
        {
            this.GetInfoColor = GetInfoColor;
        }

        public string ToastMessage
        {
            get => this.ToastMessageInternal;
            private set
            {
                this.ToastMessageInternal = value;
                OnPropertyChanged("ToastMessage");
            }
        }

        public SolidColorBrush ToastInfoColor
        {
            get => this.ToastInfoColorInternal;
            private set
            {
                this.ToastInfoColorInternal = value;
                OnPropertyChanged("ToastInfoColor");
            }
        }

        public string ToastIcon
        {
            get => this.ToastIconInternal;
            private set
            {
                this.ToastIconInternal = value;
                OnPropertyChanged("ToastIcon");
            }
        }

        /// <summary>
        /// Keyed by CultureInfo.LCID and shared by all instances.
        /// </summary>
        private static Dictionary<int, string> ToastCloseLocalizationDict = new Dictionary<int, string>()
        {
            {1036, "fermer"},
            {1034, "Cerrar"},
            {1055, "Kapat"},
            {1049, "Закрыть"},
            {2052, "关闭"},
            {1041, "閉じる"},
        };

        public string ToastCloseLocalization
        {
            get
            {
                // The culture is read on every get, so the text follows whichever thread reads the
                // property at that moment. An LCID with no entry falls back to English.
                if(!ToastCloseLocalizationDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string Result))
                {
                    return "close";
                }
                return Result;
            }
        }

        private static Dictionary<int, string> ToastMessageLocalizationDict = new Dictionary<int, string>()
        {
            {1036, "Message par default"},
            {1034, "Mensaje por defecto"},
            {1055, "Varsayılan Mesaj"},
            {1049, "Сообщение по умолчанию"},
            {2052, "默认讯息"},
            {1041, "デフォルトメッセージ"}
        };


        public string ToastMessageLocalization
        {
            get
            {
                if(!ToastMessageLocalizationDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string Result))
                {
                    return "default message";
                }
                return Result;
            }
        }

        public void UpdateToastValues(string Message)
        {
            // The setter raises PropertyChanged even when Message equals the current value, and a
            // null message is stored as is.
            this.ToastMessage = Message;
        }
        public void SetType(ToastType Type)
        {
            // Any other enum value leaves the icon and color unchanged.
            switch(Type)
            {
                
                case ToastType.Success:
                    // The icon is set before the color, so listeners get two separate
                    // notifications and may briefly see the new icon with the old brush.
                    this.ToastIcon = "&#xE73E;";
                    this.ToastInfoColor = this.GetInfoColor("#13A848");
                    break;
                case ToastType.Information:
                    this.ToastIcon = "&#xEA66;";
                    this.ToastInfoColor = this.GetInfoColor("#639DFF");
                    break;
                case ToastType.Warning:
                    this.ToastIcon = "&#xF331;";
                    this.ToastInfoColor = this.GetInfoColor("#FFA419");
                    break;
                case ToastType.Error:
                    this.ToastIcon = "&#xEA39;";
                    this.ToastInfoColor = this.GetInfoColor("#FB4C5C");
                    break;
            }
        }
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An explicitly passed name overrides CallerMemberName. The null-conditional call makes
        /// raising with no subscribers a no-op.
        /// </summary>
        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) => this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
    }
}
