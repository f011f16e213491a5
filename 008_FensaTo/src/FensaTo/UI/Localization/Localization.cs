/*
 * The client's texts by key, in English, German and Spanish. Manager looks a key up in the current
 * language, falls back to English and then to the key itself, and tells listeners when the
 * language changes. DescriptionAttribute marks an enum member with a text key (EnumUtils then
 * shows the text), Converter shows the text whose key is the ConverterParameter.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Windows.Data;

namespace FensaTo.UI.Localization
{
    public enum Languages { English, German, Spanish }

    public static class Text
    {
        public const string LOCAL_RECIPIENT_POSITIONING_TEXT = "LOCAL_RECIPIENT_POSITIONING_TEXT";
    }

    public class DescriptionAttribute : System.ComponentModel.DescriptionAttribute
    {
        public string Key { get; }
        public DescriptionAttribute(string Key) { this.Key = Key; }
        public override string Description => Manager.Instance.GetLocalizedString(Key);
    }

    public class Converter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Manager.Instance.GetLocalizedString(parameter as string);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    public class Manager : INotifyPropertyChanged
    {
        public static Manager Instance { get; } = new Manager();

        public event PropertyChangedEventHandler PropertyChanged;

        public CultureInfo Culture { get; private set; } = CultureInfo.GetCultureInfo("en");

        /// <summary>
        /// Changes with every language change, so bindings to it refresh their texts.
        /// </summary>
        public string CurrentString => Culture.TwoLetterISOLanguageName;

        public void ChangeLanguage(CultureInfo Culture)
        {
            this.Culture = Culture;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(CurrentString)));
        }

        public string GetLocalizedString(string Key)
        {
            if (Key == null) return null;
            if (Tables.TryGetValue(Culture.TwoLetterISOLanguageName, out var Table) && Table.TryGetValue(Key, out string Text))
                return Text;
            return Tables["en"].TryGetValue(Key, out Text) ? Text : Key;
        }

        static readonly Dictionary<string, Dictionary<string, string>> Tables = new Dictionary<string, Dictionary<string, string>>
        {
            ["en"] = new Dictionary<string, string>
            {
                ["backupNoSelectedFolder1"] = "Select an existing backup folder or turn backup off.",
                ["WarningText"] = "Warning",
                ["next"] = "Next",
                ["close"] = "Close",
                ["LOCKC_1"] = "character left",
                ["LOCKCs_1"] = "characters left",
                ["Remainingl"] = "character left",
                ["RemainingCharactersl"] = "characters left",
                ["OneDeliveryAttemptTip"] = "One delivery attempt",
                ["TwoDeliveryAttemptTip"] = "Two delivery attempts",
                ["PlainShipTip"] = "Plain letter",
                ["WithACKShipTip"] = "With acknowledgement of receipt",
                ["WithoutACKShipTip"] = "Without acknowledgement of receipt",
                ["TodayTip"] = "Today",
                ["STR_BW_TIP"] = "Black and white",
                ["STR_COLOR_TIP"] = "Colour",
                ["STR_SIMPLEX_TIP"] = "Single-sided",
                ["STR_DUPLEX_TIP"] = "Double-sided",
                ["LOCAL_RECIPIENT_POSITIONING_TEXT"] = "Position the recipient address automatically",
                ["AddressStatusInvalidSender"] = "Sender address not valid",
                ["AddressStatusInvalidRecipient"] = "Recipient address not valid",
                ["AddressStatusInvalid"] = "Addresses not valid",
                ["AddressStatusRelocated"] = "Addresses relocated",
                ["JobStateCannotUpload"] = "Cannot upload",
                ["JobStateCannotSendSettings"] = "Cannot send the settings",
                ["JobStateCheckMaskSink"] = "Check mask not met",
                ["JobStateEnvelopeSink"] = "No envelope fits",
            },
            ["de"] = new Dictionary<string, string>
            {
                ["WarningText"] = "Warnung",
                ["next"] = "Weiter",
                ["close"] = "Schließen",
                ["LOCKC_1"] = "Zeichen übrig",
                ["LOCKCs_1"] = "Zeichen übrig",
                ["STR_BW_TIP"] = "Schwarzweiß",
                ["STR_COLOR_TIP"] = "Farbe",
                ["STR_SIMPLEX_TIP"] = "Einseitig",
                ["STR_DUPLEX_TIP"] = "Beidseitig",
            },
            ["es"] = new Dictionary<string, string>
            {
                ["WarningText"] = "Aviso",
                ["next"] = "Siguiente",
                ["close"] = "Cerrar",
                ["LOCKC_1"] = "carácter restante",
                ["LOCKCs_1"] = "caracteres restantes",
                ["STR_BW_TIP"] = "Blanco y negro",
                ["STR_COLOR_TIP"] = "Color",
                ["STR_SIMPLEX_TIP"] = "Una cara",
                ["STR_DUPLEX_TIP"] = "Doble cara",
            },
        };
    }
}
