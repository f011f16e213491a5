/*
 * Reads the add-in's settings through one API job: the constructor logs, sets the license and
 * synchronization properties, starts the job, then fills the inherited settings fields before the
 * job is disposed at the end of its using block. InitTraceStatus runs first and can only switch
 * tracing on, never off. LoadConfigurationProperties copies each property with a fallback value
 * and then repairs the e-invoice data. Unsupported XRechnung versions in the saved type and in the
 * alias list become XRechnung 3.0.2, aliases missing a name or format are dropped, and a selected
 * invoice that matches no remaining alias is reset.
 */
using Alvavex.Wrappers.BrewerApi;
using System;
using System.Collections.Generic;
using System.Linq;
using AddinRibbon.Interfaces;
using AddinRibbon.Native;
using App.Strings;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// Loads configuration via Brewer API calls
    /// </summary>
    public class SettingsReaderAPI : SettingsReader
    {
        /// <summary>
        /// Connects to the ALVAVEX PDFBrewer API, applies license and synchronization
        /// configuration, and populates the inherited settings with the values
        /// returned by the API.
        /// </summary>
        public SettingsReaderAPI()
        {
            AddinRibbon.Utils.QuickLogger.LogInfo(StringTable.GetString864());

            // The job lives only for this constructor, so every read has to happen inside the
            // using block; the values are copied into plain fields before the job is disposed.
            using (AlvavexPdfbrewerApiJob api = new AlvavexPdfbrewerApiJob(0))
            {
                // Properties are set before start() and read only after it.
                api.setProperty(AlvavexProperty.LicenseCompany, LicenseCipher.a(StringTable.Text179()));
                api.setProperty(AlvavexProperty.LicenseKey, LicenseCipher.a(StringTable.Text180()));
                api.setProperty(AlvavexProperty.ApiSynchronization, StringTable.DW());
                api.start();

                // Tracing is resolved before the other properties are loaded.
                InitTraceStatus(api);
                LoadConfigurationProperties(api);
            }
        }

        /// <summary>
        /// Enables tracing from the Brewer API settings source as a fallback.
        /// </summary>
        /// <param name="api">The connected Brewer API job whose settings may enable added tracing.</param>
        private void InitTraceStatus(AlvavexPdfbrewerApiJob api)
        {
            // If an earlier source already turned tracing on, that setting wins; the API is
            // consulted only while tracing is still off.
            if (!TracesEnabled)
            {
                string traceFileName = api.getProperty(AlvavexProperty.TraceFilename);
                // Any non-blank trace file name is enough, and the name itself is not kept here; a
                // blank or whitespace name leaves TracesEnabled unchanged.
                if (!string.IsNullOrWhiteSpace(traceFileName))
                {
                    TracesEnabled = true;
                }
            }
        }

        /// <summary>
        /// Loads all Brewer API properties for the add-in, providing safe defaults for
        /// values that may be missing from the current ALVAVEX PDFBrewer installation.
        /// </summary>
        /// <param name="api">The connected Brewer API job to read properties from.</param>
        private void LoadConfigurationProperties(AlvavexPdfbrewerApiJob api)
        {
            // The second argument of each typed getter is the value used when the property is
            // missing, so an absent flag reads as false and an absent number as 0.
            ApplicationName = api.getProperty(AlvavexProperty.ApplicationName);
            TabName = api.getProperty(AlvavexProperty.AddinTabName);
            HybridShareResources = api.getPropertyAsBool(AlvavexProperty.AddinHybridResourceSharingEnabled, false);

            ShowGeneralGroup = api.getPropertyAsBool(AlvavexProperty.AddinShowGeneralGroup, false);
            ShowEInvoiceGroup = api.getPropertyAsBool(AlvavexProperty.AddinShowEInvoiceGroup, false);
            ShowFormFieldsGroup = api.getPropertyAsBool(AlvavexProperty.AddinShowFormFieldsGroup, false);
            ShowPDFUAGroup = api.getPropertyAsBool(AlvavexProperty.AddinShowPDFUAGroup, false);
            ShowHybridPDF = api.getPropertyAsBool(AlvavexProperty.AddinShowHybridPDF, false);
            ShowWCAGCheck = api.getPropertyAsBool(AlvavexProperty.AddinShowWCAGCheck, false);
            ShowBackstage = api.getPropertyAsBool(AlvavexProperty.AddinShowBackstage, false);
            ShowHybridPDFOptions = api.getPropertyAsBool(AlvavexProperty.HybridPdfOptionsVisibility, false);

            ToggleEInvoice = api.getPropertyAsBool(AlvavexProperty.AddinToggleEInvoice, false);
            ToggleFormFields = api.getPropertyAsBool(AlvavexProperty.AddinToggleFormFields, false);
            ToggleHybridPDF = api.getPropertyAsBool(AlvavexProperty.AddinToggleHybridPDF, false);
            TogglePDFUA = api.getPropertyAsBool(AlvavexProperty.AddinTogglePDFUA, false);

            AddinAdjustPageToSheetLayout = api.getPropertyAsBool(AlvavexProperty.AddinAdjustPageToSheet, false);
            AddinDetectFormulas = api.getPropertyAsBool(AlvavexProperty.AddinDetectFormulas, false);
            AddinDetectComments = api.getPropertyAsBool(AlvavexProperty.AddinDetectComments, false);
            CheckBoxStyle = api.getPropertyAsEnum(AlvavexProperty.CheckBoxStyle, CheckBoxStyle.Check);

            FormfieldUseAutoTextHeight = api.getPropertyAsBool(AlvavexProperty.FormfieldUseAutoTextHeight, false);
            FormfieldUseDefaultTextWidth = api.getPropertyAsBool(AlvavexProperty.FormfieldUseDefaultTextWidth, false);
            FormfieldUseDefaultTextMaxChars = api.getPropertyAsBool(AlvavexProperty.FormfieldUseDefaultTextMaxChars, false);
            FormfieldUseInternalCharCount = api.getPropertyAsBool(AlvavexProperty.FormfieldUseInternalCharCount, false);
            FormfieldUseInternalCharCountMaxChars = api.getPropertyAsBool(AlvavexProperty.FormfieldUseInternalCharCountMaxChars, false);
            // Counts and colors are read as long and cast to int; colors are kept as plain
            // integers, which the writer saves back as JSON numbers.
            FormfieldInternalCharCount = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldInternalCharCount, 0L);

            FormfieldUseTextfieldBorder = api.getPropertyAsBool(AlvavexProperty.FormfieldUseTextfieldBorder, false);
            FormfieldTextfieldBorderColor = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldTextfieldBorderColor, 0L);
            FormfieldUseTextfieldBackColor = api.getPropertyAsBool(AlvavexProperty.FormfieldUseTextfieldBackColor, false);
            FormfieldTextfieldBackColor = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldTextfieldBackColor, 0L);
            FormfieldUseCheckboxBorder = api.getPropertyAsBool(AlvavexProperty.FormfieldUseCheckboxBorder, false);
            FormfieldCheckboxBorderColor = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldCheckboxBorderColor, 0L);
            FormfieldUseCheckboxBackColor = api.getPropertyAsBool(AlvavexProperty.FormfieldUseCheckboxBackColor, false);
            FormfieldCheckboxBackColor = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldCheckboxBackColor, 0L);
            FormfieldUseDropdownBorder = api.getPropertyAsBool(AlvavexProperty.FormfieldUseDropdownBorder, false);
            FormfieldDropdownBorderColor = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldDropdownBorderColor, 0L);
            FormfieldUseDropdownBackColor = api.getPropertyAsBool(AlvavexProperty.FormfieldUseDropdownBackColor, false);
            FormfieldDropdownBackColor = (int)api.getPropertyAsLong(AlvavexProperty.FormfieldDropdownBackColor, 0L);

            // The payment code arrives as text, and one string-table substring is replaced by
            // another before conversion. If the result is not a whole number in int range,
            // Convert.ToInt32 throws out of the constructor.
            string payCode = api.getProperty(AlvavexProperty.PaymentTypeCode);
            PaymentTypeCode = Convert.ToInt32(payCode.Replace(StringTable.GetString865(), StringTable.Text1()));

            // Use the saved selection when available; unsupported XRechnung versions
            // are mapped to XRechnung 3.0.2.
            InvoiceType = api.getPropertyAsEnum(StringTable.GetString866(), EInvoiceFormat.ZUGFeRD10Basic);
            // This is the same check applied to each alias below, so the saved type and the
            // aliases agree on which versions get moved.
            if (IsUnsupportedXRechnungVersion(InvoiceType))
                InvoiceType = EInvoiceFormat.XRechnung302;

            // The selection is checked against the aliases only at the end of this method, after
            // the alias list has been cleaned.
            SelectedInvoice = api.getProperty(AlvavexProperty.SelectedInvoice);

            ShowNews = api.getPropertyAsBool(AlvavexProperty.ShowNews, false);
            BellavexIntegration = api.getPropertyAsBool(AlvavexProperty.BellavexIntegration, false);
            DoxiviewIntegration = api.getPropertyAsBool(AlvavexProperty.DoxiviewIntegration, false);
            FairbriefIntegration = api.getPropertyAsBool(AlvavexProperty.FairbriefIntegration, false);
            SummarizerIntegration = api.getPropertyAsBool(AlvavexProperty.SummarizerIntegration, false);

            PdfUaVersion = (int)api.getPropertyAsLong(AlvavexProperty.PdfUaVersion, 0L);
            // The array names the two fields each alias entry carries; the loop below reads the
            // same two string-table keys as field names.
            InvoiceAliases = api.getPropertyAsArray<EInvoiceAlias>(
                AlvavexProperty.InvoiceAliases,
                new string[] { StringTable.GetString812(), StringTable.Ez() });

            // Removals and replacements are collected first and applied after the loop, so the
            // alias collection is not changed while foreach is enumerating it.
            List<EInvoiceAlias> invalidAliases = new List<EInvoiceAlias>();
            List<EInvoiceAlias> replacementAliases = new List<EInvoiceAlias>();
            foreach (EInvoiceAlias invoiceAlias in InvoiceAliases)
            {
                string aliasName = invoiceAlias.GetField(StringTable.GetString812());
                string formatName = invoiceAlias.GetField(StringTable.Ez());
                // An alias missing either field is dropped outright and gets no replacement.
                if (string.IsNullOrEmpty(aliasName) || string.IsNullOrEmpty(formatName))
                {
                    invalidAliases.Add(invoiceAlias);
                    continue;
                }

                // Parsing ignores case, and a format name that does not parse leaves its alias
                // untouched. For example, an alias whose format parses to an unsupported XRechnung
                // version is removed and re-added with the same Id and name but format
                // XRechnung302, so it moves to the end of the list.
                if (Enum.TryParse(formatName, true, out EInvoiceFormat aliasFormat)
                    && IsUnsupportedXRechnungVersion(aliasFormat))
                {
                    invalidAliases.Add(invoiceAlias);
                    replacementAliases.Add(new EInvoiceAlias(invoiceAlias.Id, aliasName, EInvoiceFormat.XRechnung302));
                }
            }

            foreach (EInvoiceAlias invalidAlias in invalidAliases)
            {
                InvoiceAliases.Remove(invalidAlias);
            }

            foreach (EInvoiceAlias replacementAlias in replacementAliases)
            {
                InvoiceAliases.Add(replacementAlias);
            }

            // The match is an exact, case-sensitive comparison of names after the cleanup.
            // Replaced aliases keep their names, so a selection that points at one of them
            // survives. A selection whose alias was dropped for a missing field is reset.
            if (InvoiceAliases.FirstOrDefault(a => a.Name == SelectedInvoice) == null)
            {
                SelectedInvoice = StringTable.Text1();
            }
        }
    }
}
