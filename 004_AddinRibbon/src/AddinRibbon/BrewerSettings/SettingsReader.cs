/*
 * Holds every ribbon and add-in setting as a property with a built-in default, so a settings
 * object is usable before any file is read. Subclasses such as SettingsReaderQuick overwrite some
 * properties from JSON, and SettingsWriter reads them back to persist the user's choices. Most
 * setters are internal, so any class in the assembly can change them. The group and hybrid
 * visibility flags have protected setters and can only be changed from a subclass.
 */
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using ValbeVio;
using ValbeVio.Properties;
using Microsoft.Office.Interop.Excel;
using SimpleJSON;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// Allgemeine Struktur für die Einstellungen in der BFBrewer
    /// </summary>
    public abstract class SettingsReader
    {
        /// <summary>
        /// This has no initializer, so it starts at the enum's default value. SettingsWriter stores
        /// it as its integer.
        /// </summary>
        public CheckBoxStyle CheckBoxStyle { get; internal set; }

        /// <summary>
        /// SettingsReaderQuick resets both ApplicationName and TabName to these defaults when
        /// either of them is missing from the files it reads.
        /// </summary>
        public string ApplicationName { get; internal set; } = Resources.ApplicationName_Default;
        public string TabName { get; internal set; } = Resources.ApplicationName_Tab_Default;
        public string UIColorMain { get; internal set; } = Resources.ApplicationName_MainColor;

        /// <summary>
        /// SettingsWriter saves this on every SaveAllSettings call, whatever the host flags are.
        /// </summary>
        public bool HybridShareResources { get; internal set; } = true;

        public bool FormfieldUseAutoTextHeight { get; internal set; } = true;
        public bool FormfieldUseDefaultTextWidth { get; internal set; } = false;
        public bool FormfieldUseDefaultTextMaxChars { get; internal set; } = false;
        public bool FormfieldUseInternalCharCount { get; internal set; } = false;
        public bool FormfieldUseInternalCharCountMaxChars { get; internal set; } = false;
        /// <summary>
        /// The default count is 15. It is written as a JSON number together with the Word
        /// form-field settings.
        /// </summary>
        public int FormfieldInternalCharCount { get; internal set; } = 15;

        public bool FormfieldUseTextfieldBackColor { get; internal set; } = true;
        public bool FormfieldUseTextfieldBorder { get; internal set; } = true;
        /// <summary>
        /// Colors are held as int values and written to JSON as numbers unchanged.
        /// </summary>
        public int FormfieldTextfieldBackColor { get; internal set; } = 0xC0C0C0;
        public int FormfieldTextfieldBorderColor { get; internal set; } = 0xFFFFFF;

        public bool FormfieldUseCheckboxBackColor { get; internal set; } = true;
        public bool FormfieldUseCheckboxBorder { get; internal set; } = true;
        public int FormfieldCheckboxBorderColor { get; internal set; } = 0x0;
        public int FormfieldCheckboxBackColor { get; internal set; } = 0xC0C0C0;

        public bool FormfieldUseDropdownBackColor { get; internal set; } = true;
        public bool FormfieldUseDropdownBorder { get; internal set; } = true;
        public int FormfieldDropdownBackColor { get; internal set; } = 0xC0C0C0;
        public int FormfieldDropdownBorderColor { get; internal set; } = 0xFFFFFF;

        public bool AddinAdjustPageToSheetLayout { get; internal set; } = true;
        public bool AddinDetectFormulas { get; internal set; } = true;
        public bool AddinDetectComments { get; internal set; } = true;
        public bool AddinPresentationMode { get; internal set; } = true;

        /// <summary>
        /// These setters are protected, so unlike the internal setters, only a subclass can change
        /// these visibility flags.
        /// </summary>
        public bool ShowGeneralGroup { get; protected set; } = true;
        public bool ShowEInvoiceGroup { get; protected set; } = true;
        public bool ShowFormFieldsGroup { get; protected set; } = true;
        public bool ShowPDFUAGroup { get; protected set; } = true;
        public bool ShowHybridPDF { get; protected set; } = true;
        public bool ShowHybridPDFOptions { get; protected set; } = true;

        /// <summary>
        /// These toggles start false. SettingsWriter persists them on each SaveAllSettings call.
        /// </summary>
        public bool ToggleHybridPDF { get; internal set; }
        public bool TogglePDFUA { get; internal set; }
        public bool ToggleFormFields { get; internal set; }
        public bool ToggleEInvoice { get; internal set; }
        public bool SummarizerIntegration { get; internal set; }
        public bool OutlookCreateWithAttachment { get; internal set; }

        public bool ShowWCAGCheck { get; internal set; } = true;
        public bool ShowBackstage { get; internal set; } = true;
        public bool BellavexIntegration { get; internal set; } = true;
        public bool DoxiviewIntegration { get; internal set; } = true;
        public bool FairbriefIntegration { get; internal set; } = true;
        public bool TracesEnabled { get; internal set; } = false;

        /// <summary>
        /// The default is 30. It is written only when a save is made with isEinvoice.
        /// </summary>
        public int PaymentTypeCode { get; internal set; } = 30;

        /// <summary>
        /// This starts as an empty list rather than null.
        /// </summary>
        public List<EInvoiceAlias> InvoiceAliases { get; internal set; } = new List<EInvoiceAlias>();
        /// <summary>
        /// This is written to JSON as a string when saving with isEinvoice.
        /// </summary>
        public string SelectedInvoice { get; internal set; } = Resources.Empty;
        private EInvoiceFormat InternalInvoiceType = EInvoiceFormat.Undefined;
        /// <summary>
        /// A field that starts as Undefined backs this property, and the setter stores any new
        /// value. SettingsWriter saves it as the enum's integer.
        /// </summary>
        public EInvoiceFormat InvoiceType
        {
            get => InternalInvoiceType;
            internal set
            {
                if (value != InternalInvoiceType)
                {
                    InternalInvoiceType = value;
                }
            }
        }

        /// <summary>
        /// Specifies what X-Rechnung is allowed
        /// </summary>
        protected const EInvoiceFormat lastXRechnungVersion = EInvoiceFormat.XRechnung302;

        /// <summary>
        /// Checks if the X-Rechnung version is unsupported.
        /// </summary>
        /// <param name="EInvoiceType">the X-Rechnung version</param>
        /// <returns>true, if the X-Rechnung is unsupported.</returns>
        protected bool IsUnsupportedXRechnungVersion(EInvoiceFormat EInvoiceType)
        {
            // Exactly two versions are treated as unsupported. Every other value, including
            // Undefined, yields false.
            switch (EInvoiceType)
            {
                case EInvoiceFormat.XRechnung2130:
                case EInvoiceFormat.XRechnung3001:
                    return true;
                default:
                    return false;
            }
        }

        /// <summary>
        /// SettingsReaderQuick reads this from the addin-options object, and SaveAllSettings writes
        /// it back on every call.
        /// </summary>
        public bool ShowNews { get; internal set; } = true;

        /// <summary>
        /// The default is 1. It is persisted only when SaveAllSettings runs for Word, either
        /// directly or through the fallback in SaveAlvavexFormatSettings.
        /// </summary>
        public int PdfUaVersion { get; internal set; } = 1;
    }
}
