using FensaTo.UI;
using Alvavex.Wrappers;

namespace FensaTo.AddressExtraction
{
    /// <summary>
    /// This class is currently used to decide which <see cref="IAddressTokenizer"/> to use in a given scenario
    /// </summary>
    public static class AddressTokenizerBuilder
    {
        /// <summary>
        /// Factory to instantiate the correct <see cref="IAddressTokenizer"/> based on the addresses we have to analyze
        /// </summary>
        /// <param name="Info">See <see cref="DetectionInfo"/></param>
        /// <returns>An address tokenizer of class <see cref="IAddressTokenizer"/></returns>
        public static IAddressTokenizer Build(DetectionInfo Info)
        {
            // Only the Spain provider combined with this sender rule name gets a tokenizer. Every
            // other case returns null, and tokenizing is then skipped.
            if (SettingsManager.Instance.Settings.Features.Provider == FeaturesProvider.Spain && Info.Rules.Sender.Name == "poste_restante_check.CHK")
                return new SpainRecipientTokenizer();

            return null;
        }
    }
}
