using FensaTo.UI;

namespace FensaTo.AddressExtraction
{
    public static class AddressValidatorBuilder
    {
        /// <summary>
        /// Factory to instantiate a correct <see cref="IAddressValidator"/> based on the addresses we have to analyze
        /// </summary>
        /// <param name="Info"></param>
        /// <returns><see cref="IAddressValidator"/></returns>
        public static IAddressValidator Build(DetectionInfo Info)
        {
            // The Spain rule takes precedence over the AI setting. The builder never returns null,
            // so the no-validator branch in detection cannot be reached from here.
            if (SettingsManager.Instance.Settings.Features.Provider == Alvavex.Wrappers.FeaturesProvider.Spain && Info.Rules.Sender.Name == "poste_restante_check.CHK")
                return new SpainRecipientValidator();
            if (SettingsManager.Instance.Settings.UseAIAddressRecognition)
                return new AIValidator();
            return new TTBValidator();
        }
    }
}
