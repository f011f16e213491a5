/*
 * Holds the add-in's settings as typed properties, each backed by a field with a built-in default
 * that applies until a derived reader assigns a loaded value. Derived readers such as
 * SettingsReaderQuick fill the values while they are constructed. Other code then reads them
 * through the public getters. Most setters are internal, so any code in this assembly can change
 * them. The four Show*Group flags and the two hybrid-PDF visibility flags have protected setters,
 * so only derived classes can assign them. It also holds the e-invoice choice and a list of
 * aliases, and offers a check that flags outdated XRechnung formats to subclasses.
 */
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using App.Strings;
using SimpleJSON;
using System.Collections.Generic;
using System.Windows.Forms;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// Abstract, so values come only from a derived reader's loading logic layered over the
    /// defaults below.
    /// </summary>
    public abstract class SettingsReader
    {
        /// <summary>
        /// The default application name uses the same StringTable entry that SettingsReaderQuick
        /// uses as a folder name and restores when its name keys are incomplete.
        /// </summary>
        private string applicationName = StringTable.GetString438();
        private string tabName = StringTable.GetString439();
        private string uiColorMain = StringTable.GetString440();
        /// <summary>
        /// Fields without an initializer start as false, zero or the enum's zero member, so each
        /// such setting is off or empty until a loaded value sets it.
        /// </summary>
        private bool hybridShareResources = true;
        private CheckBoxStyle checkBoxStyle;
        private bool formfieldUseAutoTextHeight = true;
        private bool formfieldUseDefaultTextWidth;
        private bool formfieldUseDefaultTextMaxChars;
        private bool formfieldUseInternalCharCount;
        private bool formfieldUseInternalCharCountMaxChars;
        /// <summary>
        /// The internal character count starts at 15 and only matters alongside the related Use
        /// flags.
        /// </summary>
        private int formfieldInternalCharCount = 15;
        private bool formfieldUseTextfieldBackColor;
        /// <summary>
        /// Colors are kept as plain ints, each paired with a Use flag that defaults to false, so a
        /// color takes effect only when its flag is enabled.
        /// </summary>
        private int formfieldTextfieldBackColor = 12632256;
        private bool formfieldUseTextfieldBorder;
        private int formfieldTextfieldBorderColor = 16777215;
        private bool formfieldUseCheckboxBackColor;
        private int formfieldCheckboxBackColor = 12632256;
        private bool formfieldUseCheckboxBorder;
        /// <summary>
        /// Unlike the other border colors, the checkbox border color has no initializer and starts
        /// at 0.
        /// </summary>
        private int formfieldCheckboxBorderColor;
        private bool formfieldUseDropdownBackColor;
        private int formfieldDropdownBackColor = 12632256;
        private bool formfieldUseDropdownBorder;
        private int formfieldDropdownBorderColor = 16777215;
        private bool addinAdjustPageToSheetLayout;
        private bool addinDetectFormulas = true;
        private bool addinDetectComments;
        private bool addinPresentationMode;
        /// <summary>
        /// All ribbon group and feature visibility flags start true, so the full ribbon shows
        /// unless settings turn parts of it off.
        /// </summary>
        private bool showGeneralGroup = true;
        private bool showEInvoiceGroup = true;
        private bool showFormFieldsGroup = true;
        private bool showPDFUAGroup = true;
        private bool showHybridPDF = true;
        private bool showHybridPDFOptions = true;
        private bool showWCAGCheck = true;
        private bool showBackstage = true;
        /// <summary>
        /// The feature toggles start false, the opposite of the visibility flags above.
        /// </summary>
        private bool toggleHybridPDF;
        private bool togglePDFUA;
        private bool toggleFormFields;
        private bool toggleEInvoice;
        /// <summary>
        /// The three integration flags start enabled, while the summarizer flag starts disabled.
        /// </summary>
        private bool bellavexIntegration = true;
        private bool doxiviewIntegration = true;
        private bool fairbriefIntegration = true;
        private bool summarizerIntegration;
        private bool outlookCreateWithAttachment;
        private bool tracesEnabled;
        /// <summary>
        /// The payment type code starts at 30 when settings give no other value.
        /// </summary>
        private int paymentTypeCode = 30;
        private EInvoiceFormat invoiceType;
        /// <summary>
        /// The alias list starts empty rather than null, so callers can enumerate it before any
        /// alias is loaded.
        /// </summary>
        private List<EInvoiceAlias> invoiceAliases = new List<EInvoiceAlias>();
        /// <summary>
        /// The selected invoice starts from StringTable.Text1 rather than the first alias, since
        /// the list is empty at construction.
        /// </summary>
        private string selectedInvoice = StringTable.Text1();
        private bool showNews = true;
        private int pdfUaVersion = 1;

        /// <summary>
        /// Public getter with an internal setter; readers outside the assembly see values but
        /// cannot change them.
        /// </summary>
        public string ApplicationName
        {
            get { return applicationName; }
            internal set { applicationName = value; }
        }

        public string TabName
        {
            get { return tabName; }
            internal set { tabName = value; }
        }

        public string UIColorMain
        {
            get { return uiColorMain; }
            internal set { uiColorMain = value; }
        }

        public bool HybridShareResources
        {
            get { return hybridShareResources; }
            internal set { hybridShareResources = value; }
        }

        public CheckBoxStyle CheckBoxStyle
        {
            get { return checkBoxStyle; }
            internal set { checkBoxStyle = value; }
        }

        public bool FormfieldUseAutoTextHeight
        {
            get { return formfieldUseAutoTextHeight; }
            internal set { formfieldUseAutoTextHeight = value; }
        }

        public bool FormfieldUseDefaultTextWidth
        {
            get { return formfieldUseDefaultTextWidth; }
            internal set { formfieldUseDefaultTextWidth = value; }
        }


        public bool FormfieldUseDefaultTextMaxChars
        {
            get { return formfieldUseDefaultTextMaxChars; }
            internal set { formfieldUseDefaultTextMaxChars = value; }
        }

        public bool FormfieldUseInternalCharCount
        {
            get { return formfieldUseInternalCharCount; }
            internal set { formfieldUseInternalCharCount = value; }
        }

        public bool FormfieldUseInternalCharCountMaxChars
        {
            get { return formfieldUseInternalCharCountMaxChars; }
            internal set { formfieldUseInternalCharCountMaxChars = value; }
        }

        public int FormfieldInternalCharCount
        {
            get { return formfieldInternalCharCount; }
            internal set { formfieldInternalCharCount = value; }
        }

        public bool FormfieldUseTextfieldBackColor
        {
            get { return formfieldUseTextfieldBackColor; }
            internal set { formfieldUseTextfieldBackColor = value; }
        }

        public int FormfieldTextfieldBackColor
        {
            get { return formfieldTextfieldBackColor; }
            internal set { formfieldTextfieldBackColor = value; }
        }

        public bool FormfieldUseTextfieldBorder
        {
            get { return formfieldUseTextfieldBorder; }
            internal set { formfieldUseTextfieldBorder = value; }
        }

        public int FormfieldTextfieldBorderColor
        {
            get { return formfieldTextfieldBorderColor; }
            internal set { formfieldTextfieldBorderColor = value; }
        }

        public bool FormfieldUseCheckboxBackColor
        {
            get { return formfieldUseCheckboxBackColor; }
            internal set { formfieldUseCheckboxBackColor = value; }
        }

        public int FormfieldCheckboxBackColor
        {
            get { return formfieldCheckboxBackColor; }
            internal set { formfieldCheckboxBackColor = value; }
        }

        public bool FormfieldUseCheckboxBorder
        {
            get { return formfieldUseCheckboxBorder; }
            internal set { formfieldUseCheckboxBorder = value; }
        }

        public int FormfieldCheckboxBorderColor
        {
            get { return formfieldCheckboxBorderColor; }
            internal set { formfieldCheckboxBorderColor = value; }
        }

        public bool FormfieldUseDropdownBackColor
        {
            get { return formfieldUseDropdownBackColor; }
            internal set { formfieldUseDropdownBackColor = value; }
        }

        public int FormfieldDropdownBackColor
        {
            get { return formfieldDropdownBackColor; }
            internal set { formfieldDropdownBackColor = value; }
        }

        public bool FormfieldUseDropdownBorder
        {
            get { return formfieldUseDropdownBorder; }
            internal set { formfieldUseDropdownBorder = value; }
        }

        public int FormfieldDropdownBorderColor
        {
            get { return formfieldDropdownBorderColor; }
            internal set { formfieldDropdownBorderColor = value; }
        }

        public bool AddinAdjustPageToSheetLayout
        {
            get { return addinAdjustPageToSheetLayout; }
            internal set { addinAdjustPageToSheetLayout = value; }
        }

        public bool AddinDetectFormulas
        {
            get { return addinDetectFormulas; }
            internal set { addinDetectFormulas = value; }
        }

        public bool AddinDetectComments
        {
            get { return addinDetectComments; }
            internal set { addinDetectComments = value; }
        }

        public bool AddinPresentationMode
        {
            get { return addinPresentationMode; }
            internal set { addinPresentationMode = value; }
        }

        /// <summary>
        /// The setter is protected rather than internal, so only a derived reader can hide or show
        /// this group.
        /// </summary>
        public bool ShowGeneralGroup
        {
            get { return showGeneralGroup; }
            protected set { showGeneralGroup = value; }
        }

        public bool ShowEInvoiceGroup
        {
            get { return showEInvoiceGroup; }
            protected set { showEInvoiceGroup = value; }
        }

        public bool ShowFormFieldsGroup
        {
            get { return showFormFieldsGroup; }
            protected set { showFormFieldsGroup = value; }
        }

        public bool ShowPDFUAGroup
        {
            get { return showPDFUAGroup; }
            protected set { showPDFUAGroup = value; }
        }
        //Toggle the visibility of buttons in the Hybrid PDF-UA group
        public bool ShowHybridPDF
        {
            get { return showHybridPDF; }
            protected set { showHybridPDF = value; }
        }
        //Global toggle to show Hybrid PDF options
        public bool ShowHybridPDFOptions
        {
            get { return showHybridPDFOptions; }
            protected set { showHybridPDFOptions = value; }
        }

        /// <summary>
        /// These go back to internal setters, so assembly code outside the reader hierarchy may
        /// change them too.
        /// </summary>
        public bool ShowWCAGCheck
        {
            get { return showWCAGCheck; }
            internal set { showWCAGCheck = value; }
        }

        public bool ShowBackstage
        {
            get { return showBackstage; }
            internal set { showBackstage = value; }
        }

        public bool ToggleHybridPDF
        {
            get { return toggleHybridPDF; }
            internal set { toggleHybridPDF = value; }
        }

        public bool TogglePDFUA
        {
            get { return togglePDFUA; }
            internal set { togglePDFUA = value; }
        }

        public bool ToggleFormFields
        {
            get { return toggleFormFields; }
            internal set { toggleFormFields = value; }
        }

        public bool ToggleEInvoice
        {
            get { return toggleEInvoice; }
            internal set { toggleEInvoice = value; }
        }
        /// <summary>
        /// Toggle to integration features for bellavex
        /// </summary>
        public bool BellavexIntegration
        {
            get { return bellavexIntegration; }
            internal set { bellavexIntegration = value; }
        }
        /// <summary>
        /// Toggle to integration features for doxiview
        /// </summary>
        public bool DoxiviewIntegration
        {
            get { return doxiviewIntegration; }
            internal set { doxiviewIntegration = value; }
        }
        /// <summary>
        /// Toggle to integration features for fairbrief
        /// </summary>
        public bool FairbriefIntegration
        {
            get { return fairbriefIntegration; }
            internal set { fairbriefIntegration = value; }
        }
        /// <summary>
        /// Toggle to integration features for the summarizer
        /// Should be false by default.
        /// </summary>
        public bool SummarizerIntegration
        {
            get { return summarizerIntegration; }
            internal set { summarizerIntegration = value; }
        }
        /// <summary>
        /// This toggle defines, if email creation should attach the created document as attachment
        /// Or should replace the body with the document data.
        /// </summary>
        public bool OutlookCreateWithAttachment
        {
            get { return outlookCreateWithAttachment; }
            internal set { outlookCreateWithAttachment = value; }
        }
        /// <summary>
        /// Enable or disable writing traces to a file
        /// Disabling the traces or setting and empty string as path to save traces to, disables the feature.
        /// </summary>
        public bool TracesEnabled
        {
            get { return tracesEnabled; }
            internal set { tracesEnabled = value; }
        }

        /// <summary>
        /// A compile-time constant naming XRechnung302, visible only to this class and its
        /// subclasses.
        /// </summary>
        protected const EInvoiceFormat lastXRechnungVersion = EInvoiceFormat.XRechnung302;

	
		/// <summary>
		/// Uses an expression-bodied setter but behaves like the other internal setters.
		/// </summary>
		public int PaymentTypeCode
		{
			get { return paymentTypeCode; }
			internal set => paymentTypeCode = value;
		}

		public EInvoiceFormat InvoiceType
		{
			get { return invoiceType; }
			// The field is written only when the incoming value differs; assigning the current
			// value leaves it unchanged.
			internal set
			{
				if(value != invoiceType)
				{
                    invoiceType = value;
				}
			}
		}

		/// <summary>
		/// The getter returns the live list, so callers that add or remove aliases change this
		/// reader's data directly.
		/// </summary>
		public List<EInvoiceAlias> InvoiceAliases {
			get { return invoiceAliases; }
			internal set { invoiceAliases = value; }
		}
		
		/// <summary>
		/// Holds the selected invoice as a string, not as an EInvoiceAlias reference.
		/// </summary>
		public string SelectedInvoice {
            get { return selectedInvoice; }
            internal set { selectedInvoice = value; }
        }

		public bool ShowNews
		{
			get { return showNews; }
			internal set { showNews = value; }
		}
		/// <summary>
		/// Starts at 1 when no setting overrides it.
		/// </summary>
		public int PdfUaVersion
		{
			get { return pdfUaVersion; }
			internal set { pdfUaVersion = value; }
		}

		/// <summary>
		/// Returns true only for XRechnung120 and XRechnung130; every other member, including the
		/// enum's default, gives false.
		/// </summary>
		protected bool IsUnsupportedXRechnungVersion(EInvoiceFormat EInvoiceType)
		{
            switch (EInvoiceType)
			{
                case EInvoiceFormat.XRechnung120:
                case EInvoiceFormat.XRechnung130:
                    return true;
            }
            return false;
        }
		
    }
}
