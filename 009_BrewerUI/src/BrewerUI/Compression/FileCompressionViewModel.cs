/*
 * Exposes compression options as bindable properties that read and write straight through the
 * SettingsConnector given to the constructor, keeping no copies of the values. Each boolean option
 * maps to one settings key, while the slider level also checks a reset flag. TranslatorProxy
 * forwards text lookups to Localization.PublicVoidProxyElements.
 */
namespace BrewerUI.Compression
{
    using System;

    public class FileCompressionViewModel : ViewModelBase
    {
        public FileCompressionViewModel(SettingsConnector Connector)
        {
            this.Connector = Connector;
        }

        public SettingsConnector Connector { get; internal set; }

        public bool Overwrite
        {
            get => Connector.getPropertyAsBool(new string[] { SettingKeys.Names.OverwriteKey() });
            set => Connector.setProperty(SettingKeys.Names.OverwriteKey(), value);
        }

        public bool OpenAfterwards
        {
            get => Connector.getPropertyAsBool(new string[] { SettingKeys.Names.OpenAfterwardsKey() });
            set => Connector.setProperty(SettingKeys.Names.OpenAfterwardsKey(), value);
        }

        public int SliderValue
        {
            get
            {
                var level = 3;
                // If the reset flag is set, this getter clears it, stores 3 as the slider value
                // and returns 3. Later reads return the stored number until the flag is set again.
                if (Connector.getPropertyAsBool(new string[] { SettingKeys.Names.SliderResetKey() }))
                {
                    Connector.setProperty(SettingKeys.Names.SliderResetKey(), false);
                    Connector.setProperty(SettingKeys.Names.SliderValueKey(), level);
                }
                else
                {
                    level = Connector.getPropertyAsNumber(new string[] { SettingKeys.Names.SliderValueKey() });
                }

                return level;
            }

            set => Connector.setProperty(SettingKeys.Names.SliderValueKey(), value);
        }

        public Func<string, string> TranslatorProxy
        {
            get
            {
                return (string proxyFuncParam) =>
                {
                    // The cast throws InvalidCastException if Peek returns a non-null value that
                    // is not a string.
                    return (string)Localization.PublicVoidProxyElements.Peek(proxyFuncParam);
                };
            }
        }
    }
}
