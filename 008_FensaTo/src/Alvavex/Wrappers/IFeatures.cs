/*
 * Per-provider switches that decide which print modes, grammages, envelopes and certified options
 * are offered.
 */
using System.Collections.Generic;

namespace Alvavex.Wrappers
{
    public enum FeaturesProvider { Germany, Spain }

    public interface IFeatures
    {
        FeaturesProvider Provider { get; }
        bool IsBWEnabled { get; }
        bool IsColorEnabled { get; }
        bool IsSimplexEnabled { get; }
        bool IsDuplexEnabled { get; }
        bool ShowAdditionalSettings { get; }
        bool IsDescriptionMandatory { get; }

        bool IsGrammageEnabled(VellatixPrinterSettings.Grammage Grammage);
        bool IsEnvelopeEnabled(VellatixPrinterSettings.Envelope Envelope);
        bool IsCertifiedEnabled(VellatixPrinterSettings.Certified Certified);

        /// <summary>
        /// Takes grammage, page count and duplex together and yields the envelopes suited to that
        /// combination.
        /// </summary>
        IEnumerable<VellatixPrinterSettings.Envelope> GetSuitableEnvelopes(VellatixPrinterSettings.Grammage Grammage, long PageCount, bool Duplex);
    }
}
