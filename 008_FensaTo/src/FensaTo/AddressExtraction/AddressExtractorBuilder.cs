using FensaTo.UI;

namespace FensaTo.AddressExtraction
{
    public static class AddressExtractorBuilder
    {
        /// <summary>
        /// Factory to instantiate a correct <see cref="IAddressExtractor"/> based on the addresses we have to extract
        /// </summary>
        /// <param name="Info"></param>
        /// <returns><see cref="IAddressExtractor"/></returns>
        public static IAddressExtractor Build(DetectionInfo Info)
        {
            // Returning null here skips box searching entirely for the Spain rule.
            if (SettingsManager.Instance.Settings.Features.Provider == Alvavex.Wrappers.FeaturesProvider.Spain && Info.Rules.Sender.Name == "poste_restante_check.CHK")
                return null;  // No address extraction (for the time being)
            if (SettingsManager.Instance.Settings.UseAIAddressRecognition)
                return new AIExtractor();
            return new TTBExtractor();
        }
    }
}
