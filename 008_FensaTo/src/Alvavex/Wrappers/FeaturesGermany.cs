/*
 * Germany's fixed feature set: color only, simplex and duplex, no additional settings and no
 * mandatory description. Each enable check asks Features.IsEnabled<EnabledInGermany> for the given
 * value. GetSuitableEnvelopes compares the job's sheet weight with the C6 and C4 content limits to
 * choose a candidate list, then keeps only the candidates enabled for Germany.
 */
using System.Collections.Generic;

namespace Alvavex.Wrappers
{
    public class FeaturesGermany : IFeatures
    {
        public FeaturesProvider Provider { get { return FeaturesProvider.Germany; } }
        public bool IsBWEnabled { get { return false; } }
        public bool IsColorEnabled { get { return true; } }
        public bool IsSimplexEnabled { get { return true; } }
        public bool IsDuplexEnabled { get { return true; } }
        public bool ShowAdditionalSettings { get { return false; } }
        public bool IsDescriptionMandatory { get { return false; } }

        public bool IsEnvelopeEnabled(VellatixPrinterSettings.Envelope Envelope)
        {
            return Features.IsEnabled<EnabledInGermany>(Envelope);
        }

        public bool IsGrammageEnabled(VellatixPrinterSettings.Grammage Grammage)
        {
            return Features.IsEnabled<EnabledInGermany>(Grammage);
        }
        public bool IsCertifiedEnabled(VellatixPrinterSettings.Certified Certified)
        {
            return Features.IsEnabled<EnabledInGermany>(Certified);
        }
        /// <summary>
        /// PageCount counts pages, not sheets. The result is always a new list, and it can be
        /// empty.
        /// </summary>
        public IEnumerable<VellatixPrinterSettings.Envelope> GetSuitableEnvelopes(VellatixPrinterSettings.Grammage PaperGrammage, long PageCount, bool Duplex)
        {
            IEnumerable<VellatixPrinterSettings.Envelope> Suitable;

            List<VellatixPrinterSettings.Envelope> Enabled = new List<VellatixPrinterSettings.Envelope>();

            // Weight is per sheet: duplex halves the page count, rounded up to whole sheets, before the limit checks.
            double PaperWeight = VellatixPrinterSettings.GetPaperWeight(PaperGrammage) * (Duplex ? (PageCount + 1) / 2 : PageCount);
            // The branches are tried in order and the first that holds wins. The 0.01 tolerance
            // lets a weight that meets a limit only up to floating-point rounding still fit. A job
            // over both limits gets None as its only candidate.
            if (PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.C6) + 0.01)
            {
                Suitable = new List<VellatixPrinterSettings.Envelope>() {
                    VellatixPrinterSettings.Envelope.Automatic,
                    VellatixPrinterSettings.Envelope.C4,
                    VellatixPrinterSettings.Envelope.C6,
                };
            }
            else if (PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.C4) + 0.01)
            {
                Suitable = new List<VellatixPrinterSettings.Envelope>() {
                    VellatixPrinterSettings.Envelope.Automatic,
                    VellatixPrinterSettings.Envelope.C4
                };
            }
            else
            {
                Suitable = new List<VellatixPrinterSettings.Envelope>() {
                    VellatixPrinterSettings.Envelope.None
                };
            }

            // Filtering keeps the candidate order. If None is not enabled, a too-heavy job yields
            // an empty list.
            foreach (var Envelope in Suitable)
            {
                if (IsEnvelopeEnabled(Envelope))
                {
                    Enabled.Add(Envelope);
                }
            }

            return Enabled;
        }
    }
}
