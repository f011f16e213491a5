/*
 * Exposes the e-invoice profile settings of a SettingsModel as bindable properties. Five boolean
 * properties act as a radio group over the single InvoiceType setting. Each getter compares
 * InvoiceType with one value. Each setter acts only on true: it stores that type and then calls
 * AdaptDocumentName to fix the destination file extension. Conformance levels and payment type
 * codes reach the view as integers and are converted to and from their enums here, and the payment
 * code names come from EnumUtils.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using BrewerUI.EditorPages;
using BrewerUI.Localization;


namespace BrewerUI
{
    internal class ProfileEInvoiceViewModel : BrewerUI.ViewModelBase
    {
        private BrewerUI.SettingsModel model_;

        public ProfileEInvoiceViewModel(BrewerUI.SettingsModel model)
        {
            this.model_ = model;
        }

        public bool UseMarkup
        {
            get
            {
                // Changing this does not call AdaptDocumentName, so the extension is only updated
                // when an invoice type is chosen.
                return model_.GetProperty("UseMarkup").asBool();
            }
            set
            {
                model_.SetProperty("UseMarkup", value);
            }
        }

        /// <summary>
        /// Read-only, taken by its full settings path and cast straight to bool.
        /// </summary>
        public bool AddinMarkup
        {
            get
            {
                return (bool)model_.GetPropertyFullPath("Job/Configuration/AddinMarkup");
            }
        }

        public bool Zugferd1Active
        {
            get
            {
                return model_.GetProperty("InvoiceType").asEnum<InvoiceType>() == InvoiceType.zugferd1;
            }
            set
            {
                // False is ignored, so clearing this option leaves InvoiceType on whatever another
                // setter stored.
                if (value)
                {
                    model_.SetProperty<InvoiceType>("InvoiceType", InvoiceType.zugferd1);
                    AdaptDocumentName();
                }
            }
        }

        public bool Zugferd2Active
        {
            get
            {
                return model_.GetProperty("InvoiceType").asEnum<InvoiceType>() == InvoiceType.zugferd2;
            }
            set
            {
                if (value)
                {
                    model_.SetProperty<InvoiceType>("InvoiceType", InvoiceType.zugferd2);
                    AdaptDocumentName();
                }
            }
        }

        public bool FacturXActive
        {
            get
            {
                return model_.GetProperty("InvoiceType").asEnum<InvoiceType>() == InvoiceType.facturx;
            }
            set
            {
                if (value)
                {
                    model_.SetProperty<InvoiceType>("InvoiceType", InvoiceType.facturx);
                    AdaptDocumentName();
                }
            }
        }

        public bool XRechnungActive
        {
            get
            {
                return model_.GetProperty("InvoiceType").asEnum<InvoiceType>() == InvoiceType.xrechnung;
            }
            set
            {
                if (value)
                {
                    model_.SetProperty<InvoiceType>("InvoiceType", InvoiceType.xrechnung);
                    AdaptDocumentName();
                }
            }
        }

        public bool FatturaPAActive
        {
            get
            {
                return model_.GetProperty("InvoiceType").asEnum<InvoiceType>() == InvoiceType.fatturapa;
            }
            set
            {
                if (value)
                {
                    model_.SetProperty<InvoiceType>("InvoiceType", InvoiceType.fatturapa);
                    AdaptDocumentName();
                }
            }
        }

        /// <summary>
        /// Replaces the destination filename's extension to fit the current output: tiff when
        /// UseTiff is set, xml only for markup with XRechnung, otherwise pdf. It must run after
        /// InvoiceType is stored, because it reads the new type back from the model.
        /// </summary>
        private void AdaptDocumentName()
        {
            string docnameOld = model_.GetProperty("DestinationFilename").asString();
            int lastDot = docnameOld.LastIndexOf('.');
            // A name with no dot is left unchanged.
            if (lastDot != -1)
            {
                // Splitting at the last dot keeps inner dots: with UseTiff and UseMarkup off,
                // a.b.docx becomes a.b.pdf.
                var fn = docnameOld.Substring(0, lastDot);
                var ext = docnameOld.Substring(lastDot + 1);
                // Only suffixes of one to four letters count as extensions. report.v2,
                // report.12345 and a name ending in a bare dot keep their names, while report.html
                // is replaced.
                if (ext.Length <= 4 && Regex.IsMatch(ext, @"^[a-zA-Z]+$"))
                {
                    // we found an extension with max 4 chars and only letters
                    if (model_.GetProperty("UseTiff").asBool())
                    {
                        // UseTiff takes precedence: report.xml becomes report.tiff even when
                        // markup and XRechnung are selected.
                        model_.SetProperty("DestinationFilename", fn + ".tiff");
                    }
                    else if (model_.GetProperty("UseMarkup").asBool() && model_.GetProperty("InvoiceType").asEnum<InvoiceType>() == InvoiceType.xrechnung)
                    {
                        model_.SetProperty("DestinationFilename", fn + ".xml");
                    }
                    else
                    {
                        model_.SetProperty("DestinationFilename", fn + ".pdf");
                    }
                }
            }
        }

        /// <summary>
        /// The getter returns the enum's underlying value. The setter maps 1 to Extended and any
        /// other number to Basic, the same for all three conformance properties.
        /// </summary>
        public int Zugferd1ConformanceLevel
        {
            get
            {
                return (int)model_.GetProperty("Zugferd1ConformanceLevel").asEnum<ConformanceLevel>();
            }
            set
            {
                model_.SetProperty<ConformanceLevel>("Zugferd1ConformanceLevel", (value == 1 ? ConformanceLevel.Extended : ConformanceLevel.Basic));
            }
        }

        /// <summary>
        /// Stored and returned as a plain integer with no mapping.
        /// </summary>
        public int XRechnungVersion
        {
            get
            {
                return model_.GetProperty("XRechnungVersion").asInt();
            }
            set
            {
                model_.SetProperty("XRechnungVersion", value);
            }
        }

        public int Zugferd2ConformanceLevel
        {
            get
            {
                return (int)model_.GetProperty("Zugferd2ConformanceLevel").asEnum<ConformanceLevel>();
            }
            set
            {
                model_.SetProperty<ConformanceLevel>("Zugferd2ConformanceLevel", (value == 1 ? ConformanceLevel.Extended : ConformanceLevel.Basic));
            }
        }

        public int FacturXConformanceLevel
        {
            get
            {
                return (int)model_.GetProperty("FacturXConformanceLevel").asEnum<ConformanceLevel>();
            }
            set
            {
                model_.SetProperty<ConformanceLevel>("FacturXConformanceLevel", (value == 1 ? ConformanceLevel.Extended : ConformanceLevel.Basic));
            }
        }

        /// <summary>
        /// Descriptions of every PaymentTypeCodes member in Enum.GetValues order, with none
        /// skipped.
        /// </summary>
        public IEnumerable<string> Zugferd2PaymentTypeCode
        {
            get
            {
                return EnumUtils.GetEnumerableOf<PaymentTypeCodes>();
            }
        }

        /// <summary>
        /// The selected index is cast directly to and from PaymentTypeCodes. A list position
        /// therefore matches its member only when the underlying values run 0, 1, 2 in that order.
        /// </summary>
        public int Zugferd2PaymentTypeCodeIndex
        {
            get
            {
                return (int)model_.GetProperty("Zugferd2PaymentTypeCode").asEnum<PaymentTypeCodes>();

            }
            set
            {
                model_.SetProperty<PaymentTypeCodes>("Zugferd2PaymentTypeCode", (PaymentTypeCodes)value);
            }
        }

        public int XRechnungPaymentTypeCodeIndex
        {
            get
            {
                return (int)model_.GetProperty("XRechnungPaymentTypeCode").asEnum<PaymentTypeCodes>();

            }
            set
            {
                model_.SetProperty<PaymentTypeCodes>("XRechnungPaymentTypeCode", (PaymentTypeCodes)value);
            }
        }

        public int FacturXPaymentTypeCodeIndex
        {
            get
            {
                return (int)model_.GetProperty("FacturXPaymentTypeCode").asEnum<PaymentTypeCodes>();

            }
            set
            {
                model_.SetProperty<PaymentTypeCodes>("FacturXPaymentTypeCode", (PaymentTypeCodes)value);
            }
        }

        public String PaymentMethod
        {
            get
            {
                // Returns whatever PublicVoidProxyElements holds under this key, cast to string.
                return (String)PublicVoidProxyElements.Peek("ProfileEInvoicePaymentTypeCode");
            }
        }

    }
}
