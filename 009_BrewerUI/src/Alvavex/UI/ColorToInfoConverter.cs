/*
 * Maps a SolidColorBrush to a localized caption by comparing its colour with the application
 * resources kAccentColor, kWarningColor and kErrorColor. These give an information, warning or
 * error caption respectively. Captions come from per-culture tables keyed by the current culture's
 * LCID, with English text when the culture has no entry.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.Eventing.Reader;
using System.Globalization;
using System.Threading;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace Alvavex.UI
{
    public class ColorToInfoConverter : IValueConverter
    {
        #region globalisation data

        /// <summary>
        /// Keys are compared with Thread.CurrentThread.CurrentCulture.LCID, not the UI culture. The
        /// three tables do not hold the same cultures: the error table answers for one culture that
        /// the other two leave in English.
        /// </summary>
        private static Dictionary<int, string> GlobalInformationDict = new Dictionary<int, string>
        {
            {1031, "Allgemeine Informationen" },
            {1034, "Información general" },
            {1041, "一般リード情報" },
            {2052, "常见问题" },
            {1036, "Informations générales" }
        };

        private static Dictionary<int, string> GlobalErrorDict = new Dictionary<int, string>
        {
            {1031, "Zugriff verweigert" },
            {1034, "Acceso denegado" },
            {1041, "アクセスが拒否されました。" },
            { 1049, "Отказано в доступе" },
            {2052, "访问被拒绝" },
            {1036, "Accès refusé" }
        };
        private static Dictionary<int, string> GlobalWarningDict = new Dictionary<int, string>
        {
            {1031, "Passwort verbessern" },
            {1034, "Mejorar la contraseña" },
            {1041, "パスワードの改善" },
            {2052, "提高密码" },
            {1036, "Améliorer le mot de passe" }
        };

        #endregion

        #region IValueConverter

        /// <summary>
        /// Returns an empty string for null, non-brush values, unmatched colours and
        /// kDisabledColor. Only the colour is compared, so any brush of the same colour matches,
        /// and the checks run in order with the first match winning. Each named resource must exist
        /// and hold a Color, since the unboxing cast throws otherwise.
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //begin with blank string instead of null.
            string ReturnValue = "";

            //resolve DependencyProperty
            if (value is SolidColorBrush SolidBrush)
            {
                //decide between all possible color items in application resource factory by the value needed and return it's translation, en as default, instead of null.
                if (SolidBrush.Color == (Color)Application.Current.Resources["kAccentColor"])
                {
                    ReturnValue = GlobalInformationDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string TranslationResult) ? TranslationResult : "Information";
                }
                else if (SolidBrush.Color == (Color)Application.Current.Resources["kWarningColor"])
                {
                    ReturnValue = GlobalWarningDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string TranslationResult) ? TranslationResult : "Warning";
                }
                else if (SolidBrush.Color == (Color)Application.Current.Resources["kErrorColor"])
                {
                    ReturnValue = GlobalErrorDict.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string TranslationResult) ? TranslationResult : "Access denied";
                }
                else if (SolidBrush.Color == (Color)Application.Current.Resources["kDisabledColor"])
                {
                }
            }

            return ReturnValue;
        }

        /// <summary>
        /// Returning DependencyProperty.UnsetValue means a two-way binding never writes a value
        /// back to the source.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            //suppress return of source value
            return DependencyProperty.UnsetValue;
        }

        #endregion
    }
}
