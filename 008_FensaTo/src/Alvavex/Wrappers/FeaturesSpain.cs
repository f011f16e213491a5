/*
 * SuitableEnvelopeList holds shared candidate lists that shrink step by step: each drops the last
 * entry of the one before, from SEALED down to C4, with ListNone holding only None. FeaturesSpain
 * turns on every flag, takes its enable checks from Features.IsEnabled<EnabledInSpain>, and picks
 * envelopes by weight. GetSuitableEnvelopes walks the limits from SEALED to C4, takes the list of
 * the first limit that holds, keeps only its enabled entries, and reports None when only Automatic
 * survives.
 */
using System.Collections.Generic;

namespace Alvavex.Wrappers
{
    /// <summary>
    /// The fields are readonly references, but the lists themselves stay mutable. ListNone is
    /// handed out as is by GetSuitableEnvelopes, so a caller that changes a returned list changes
    /// every later result.
    /// </summary>
    public static class SuitableEnvelopeList
    {
        public static readonly List<VellatixPrinterSettings.Envelope> ListSEALED = new List<VellatixPrinterSettings.Envelope>() {
            VellatixPrinterSettings.Envelope.Automatic,
            VellatixPrinterSettings.Envelope.C4,
            VellatixPrinterSettings.Envelope.C5,
            VellatixPrinterSettings.Envelope.C6,
            VellatixPrinterSettings.Envelope.DL,
            VellatixPrinterSettings.Envelope.SEALED
        };
        public static readonly List<VellatixPrinterSettings.Envelope> ListDL = new List<VellatixPrinterSettings.Envelope>() {
            VellatixPrinterSettings.Envelope.Automatic,
            VellatixPrinterSettings.Envelope.C4,
            VellatixPrinterSettings.Envelope.C5,
            VellatixPrinterSettings.Envelope.C6,
            VellatixPrinterSettings.Envelope.DL
        };
        public static readonly List<VellatixPrinterSettings.Envelope> ListC6 = new List<VellatixPrinterSettings.Envelope>() {
            VellatixPrinterSettings.Envelope.Automatic,
            VellatixPrinterSettings.Envelope.C4,
            VellatixPrinterSettings.Envelope.C5,
            VellatixPrinterSettings.Envelope.C6
        };
        public static readonly List<VellatixPrinterSettings.Envelope> ListC5 = new List<VellatixPrinterSettings.Envelope>() {
            VellatixPrinterSettings.Envelope.Automatic,
            VellatixPrinterSettings.Envelope.C4,
            VellatixPrinterSettings.Envelope.C5
        };
        public static readonly List<VellatixPrinterSettings.Envelope> ListC4 = new List<VellatixPrinterSettings.Envelope>() {
            VellatixPrinterSettings.Envelope.Automatic,
            VellatixPrinterSettings.Envelope.C4
        };
        public static readonly List<VellatixPrinterSettings.Envelope> ListNone = new List<VellatixPrinterSettings.Envelope>() {
            VellatixPrinterSettings.Envelope.None
        };
    }

    public class FeaturesSpain : IFeatures
    {
        public FeaturesProvider Provider { get { return FeaturesProvider.Spain; } }
        public bool IsBWEnabled { get { return true; } }
        public bool IsColorEnabled { get { return true; } }
        public bool IsSimplexEnabled { get { return true; } }
        public bool IsDuplexEnabled { get { return true; } }
        public bool ShowAdditionalSettings { get { return true; } }
        public bool IsDescriptionMandatory { get { return true; } }

        public bool IsEnvelopeEnabled(VellatixPrinterSettings.Envelope Envelope)
        {
            return Features.IsEnabled<EnabledInSpain>(Envelope);
        }

        public bool IsGrammageEnabled(VellatixPrinterSettings.Grammage Grammage)
        {
            return Features.IsEnabled<EnabledInSpain>(Grammage);
        }
        public bool IsCertifiedEnabled(VellatixPrinterSettings.Certified Certified)
        {
            return Features.IsEnabled<EnabledInSpain>(Certified);
        }
        /// <summary>
        /// Sheet weight is computed as in the German variant: in duplex, 5 pages count as (5 + 1) /
        /// 2 = 3 sheets, using integer division on the long.
        /// </summary>
        public IEnumerable<VellatixPrinterSettings.Envelope> GetSuitableEnvelopes(VellatixPrinterSettings.Grammage PaperGrammage, long PageCount, bool Duplex)
        {
            IEnumerable<VellatixPrinterSettings.Envelope> Suitable;

            List<VellatixPrinterSettings.Envelope> Enabled = new List<VellatixPrinterSettings.Envelope>();

            double PaperWeight = VellatixPrinterSettings.GetPaperWeight(PaperGrammage) * (Duplex ? (PageCount + 1) / 2 : PageCount);
            // SEALED needs both the weight limit and exactly two pages. The page test uses
            // PageCount, not sheets, so a duplex two-page job still qualifies, while a three-page
            // job of any weight moves on to the DL check.
            if ((PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.SEALED) + 0.01) && (PageCount == 2))
            {
                Suitable = SuitableEnvelopeList.ListSEALED;
            }
            else if (PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.DL) + 0.01)
            {
                Suitable = SuitableEnvelopeList.ListDL;
            }
            else if (PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.C6) + 0.01)
            {
                Suitable = SuitableEnvelopeList.ListC6;
            }
            else if (PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.C5) + 0.01)
            {
                Suitable = SuitableEnvelopeList.ListC5;
            }
            else if (PaperWeight <= VellatixPrinterSettings.GetEnvelopeContentMaxWeigth(VellatixPrinterSettings.Envelope.C4) + 0.01)
            {
                Suitable = SuitableEnvelopeList.ListC4;
            }
            else
            {
                Suitable = SuitableEnvelopeList.ListNone;
            }

            // Filtering keeps the order of the chosen list, so Automatic stays first whenever it
            // is enabled.
            foreach (var Envelope in Suitable)
            {
                if (IsEnvelopeEnabled(Envelope))
                {
                    Enabled.Add(Envelope);
                }
            }

            // A lone Automatic means no concrete envelope is available. For example, a weight
            // within only the C4 limit with C4 disabled gives [Automatic], which becomes ListNone.
            // ListNone is returned without checking whether None is enabled.
            if ((Enabled.Count == 1) && (Enabled[0] == VellatixPrinterSettings.Envelope.Automatic))
            {
                return SuitableEnvelopeList.ListNone;
            }

            return Enabled;
        }
    }
}
