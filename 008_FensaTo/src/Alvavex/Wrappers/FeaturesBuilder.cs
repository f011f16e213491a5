/*
 * Implements IFeatures with everything fixed when it is constructed. The five flags come from
 * constructor arguments, and the four lookups forward to functions the caller supplies, so a
 * feature set can be assembled without a dedicated class. IsDescriptionMandatory is never
 * assigned, so it always reads false.
 */
using System;
using System.Collections.Generic;

namespace Alvavex.Wrappers
{
    public class FeaturesBuilder : IFeatures
    {
        /// <summary>
        /// Supplies GetSuitableEnvelopes. Whatever weight limits or enabled-filtering the result
        /// needs must happen inside this function, because the wrapper adds none.
        /// </summary>
        private readonly Func<VellatixPrinterSettings.Grammage, long, bool, IEnumerable<VellatixPrinterSettings.Envelope>> SuitableEnvelopes;
        private readonly Func<VellatixPrinterSettings.Envelope, bool> EnvelopeEnabled;
        private readonly Func<VellatixPrinterSettings.Grammage, bool> GrammageEnabled;
        private readonly Func<VellatixPrinterSettings.Certified, bool> CertifiedEnabled;

        /// <summary>
        /// The delegates are stored without null checks. A null delegate fails with
        /// NullReferenceException only when its matching Is…Enabled or GetSuitableEnvelopes method
        /// is first called.
        /// </summary>
        public FeaturesBuilder(FeaturesProvider Provider, bool BW, bool Color, bool Simplex, bool Duplex, bool ShowAdditionalSettings, Func<VellatixPrinterSettings.Grammage, bool> GrammageEnabled, Func<VellatixPrinterSettings.Envelope, bool> EnvelopeEnabled, Func<VellatixPrinterSettings.Certified, bool> CertifiedEnabled, Func<VellatixPrinterSettings.Grammage, long, bool, IEnumerable<VellatixPrinterSettings.Envelope>> SuitableEnvelopes)
        {
            this.Provider = Provider;

            IsBWEnabled = BW;
            IsColorEnabled = Color;
            IsSimplexEnabled = Simplex;
            IsDuplexEnabled = Duplex;

            this.ShowAdditionalSettings = ShowAdditionalSettings;
            this.SuitableEnvelopes = SuitableEnvelopes;
            this.GrammageEnabled = GrammageEnabled;
            this.EnvelopeEnabled = EnvelopeEnabled;
            this.CertifiedEnabled = CertifiedEnabled;
        }

        public FeaturesProvider Provider { get; }
        public bool IsBWEnabled { get; }
        public bool IsColorEnabled { get; }
        public bool IsSimplexEnabled { get; }
        public bool IsDuplexEnabled { get; }
        public bool ShowAdditionalSettings { get; }
        public bool IsDescriptionMandatory { get; }

        /// <summary>
        /// Passes the arguments through unchanged and returns the delegate's sequence as is, so any
        /// laziness of that sequence carries over to the caller.
        /// </summary>
        public IEnumerable<VellatixPrinterSettings.Envelope> GetSuitableEnvelopes(VellatixPrinterSettings.Grammage Grammage, long PageCount, bool Duplex)
        {
            return SuitableEnvelopes(Grammage, PageCount, Duplex);
        }
        public bool IsEnvelopeEnabled(VellatixPrinterSettings.Envelope Envelope)
        {
            return EnvelopeEnabled(Envelope);
        }
        public bool IsGrammageEnabled(VellatixPrinterSettings.Grammage Grammage)
        {
            return GrammageEnabled(Grammage);
        }
        public bool IsCertifiedEnabled(VellatixPrinterSettings.Certified Certified)
        {
            return CertifiedEnabled(Certified);
        }
    }
}
