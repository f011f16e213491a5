/*
 * The print and shipping options of the letter service, as the option tables, the settings and the
 * job tiles use them. Each option is marked with the providers that offer it (EnabledInGermany,
 * EnabledInSpain); Features.IsEnabled reads those marks. Weights are in grams: one A4 sheet is a
 * sixteenth of a square metre, so its weight is the grammage divided by 16.
 */
using System;
using System.ComponentModel;
using System.Linq;

namespace Alvavex.Wrappers
{
    public static class VellatixPrinterSettings
    {
        public enum Envelope
        {
            [EnabledInGermany, EnabledInSpain] Automatic,
            [EnabledInGermany, EnabledInSpain] C4,
            [EnabledInSpain] C5,
            [EnabledInGermany, EnabledInSpain] C6,
            [EnabledInSpain] DL,
            [EnabledInSpain] SEALED,
            [EnabledInGermany, EnabledInSpain] None,
            AUTO,
            OFF,
        }

        public enum Grammage
        {
            [Description("80 g/m²"), EnabledInGermany, EnabledInSpain] Normal,
            [Description("90 g/m²"), EnabledInSpain] Heavy,
        }

        public enum Certified
        {
            [EnabledInGermany, EnabledInSpain] NONE,
            [EnabledInSpain] STANDARD,
            [EnabledInSpain] THROW_IN,
            [EnabledInSpain] DIRECT,
        }

        public enum Priority { NORMAL, STANDARD, ETR31, WITHIN_24H }

        public enum ReceiptNotification { NONE, PAPER, DIGITAL, BOTH }

        public static double GetPaperWeight(Grammage Grammage)
        {
            return (Grammage == Grammage.Heavy ? 90 : 80) / 16.0;
        }

        public static double GetEnvelopeContentMaxWeigth(Envelope Envelope)
        {
            switch (Envelope)
            {
                case Envelope.SEALED: return 10;
                case Envelope.DL: return 20;
                case Envelope.C6: return 20;
                case Envelope.C5: return 50;
                case Envelope.C4: return 500;
                default: return 0;
            }
        }
    }

    public static class VellatixProxySettings
    {
        public enum ProxyType { None, HTTP, SOCKS4, SOCKS5 }
    }

    public static class Features
    {
        /// <summary>
        /// True when the enum member carries the provider's attribute.
        /// </summary>
        public static bool IsEnabled<TAttr>(Enum Value) where TAttr : Attribute
        {
            var Field = Value.GetType().GetField(Value.ToString());
            return Field != null && Field.GetCustomAttributes(typeof(TAttr), false).Any();
        }
    }
}
