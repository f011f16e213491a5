/*
 * Writes the add-in's settings to a JSON file under the roaming application data folder by
 * read-modify-write: each public save method loads the whole document, puts values into the add-in
 * section and writes the full document back. SimpleJSON's Add replaces the value of a key that
 * already exists, so keys a call does not touch keep their stored values. SaveAllSettings picks
 * the host-specific key group from its flags and always writes the shared tab and news flags.
 * SaveOutlookSettings writes a single key. The form-field save updates an existing section and
 * otherwise falls back to SaveAllSettings.
 */
using System;
using System.IO;
using App.Strings;
using SimpleJSON;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// Persists configuration values managed by the add-in.
    /// Each save method preserves all existing settings by merging with the
    /// current file contents rather than overwriting them wholesale.
    /// </summary>
    public class SettingsWriter
    {
        /// <summary>
        /// Name of the top-level object that holds every key written below; each save method looks
        /// it up and creates it when it is missing or not an object.
        /// </summary>
        private static readonly string AddinSection = StringTable.Em();
        private static readonly string IndentFormat = StringTable.ed();

        /// <summary>
        /// Each Key field names one entry inside that section and is fixed when the type is first
        /// used. Changing one makes new saves land under a different key, while files already on
        /// disk keep the old one.
        /// </summary>
        private static readonly string KeyAdjustPageToSheet = StringTable.EN();
        private static readonly string KeyDetectFormulas = StringTable.En();
        private static readonly string KeyDetectComments = StringTable.EO();
        private static readonly string KeyCheckboxStyle = StringTable.Eo();
        private static readonly string KeyTextAutoHeight = StringTable.EP();
        private static readonly string KeyTextDefaultWidth = StringTable.Ep();
        private static readonly string KeyTextDefaultMaxChar = StringTable.EQ();
        private static readonly string KeyTextInternalCharCount = StringTable.Eq();
        private static readonly string KeyTextInternalCharCountValue = StringTable.ER();
        private static readonly string KeyTextInternalCharCountMaxChars = StringTable.Er();
        private static readonly string KeyTextFieldColorFrame = StringTable.ES();
        private static readonly string KeyTextFieldColorFrameValue = StringTable.Es();
        private static readonly string KeyTextFieldColorFill = StringTable.ET();
        private static readonly string KeyTextFieldColorFillValue = StringTable.Et();
        private static readonly string KeyCheckboxColorFrame = StringTable.EU();
        private static readonly string KeyCheckboxColorFrameValue = StringTable.Eu();
        private static readonly string KeyCheckboxColorFill = StringTable.EV();
        private static readonly string KeyCheckboxColorFillValue = StringTable.Ev();
        private static readonly string KeyDropdownColorFill = StringTable.EW();
        private static readonly string KeyDropdownColorFillValue = StringTable.Ew();
        private static readonly string KeyDropdownColorFrame = StringTable.EX();
        private static readonly string KeyDropdownColorFrameValue = StringTable.Ex();
        private static readonly string KeyPdfUaVersion = StringTable.EY();
        private static readonly string KeyPresentationMode = StringTable.Ey();
        private static readonly string KeyPaymentCode = StringTable.EZ();
        private static readonly string KeyInvoiceType = StringTable.Ez();
        private static readonly string KeyInvoiceName = StringTable.eA();
        private static readonly string KeyShowNews = StringTable.ea();
        private static readonly string KeyShowEinvoiceTab = StringTable.eB();
        private static readonly string KeyShowFormfieldsTab = StringTable.eb();
        private static readonly string KeyShowHybridPdfTab = StringTable.eC();
        private static readonly string KeyShowPdfuaTab = StringTable.ec();
        private static readonly string KeyHybridShareResources = StringTable.eD();
        private static readonly string KeyCreateWithAttachment = StringTable.eE();

        /// <summary>
        /// The settings file sits in a subfolder of the roaming application data folder. The
        /// directory is created by SaveAllSettings and SaveOutlookSettings; SaveAlvavexFormatSettings
        /// writes to this path as it is.
        /// </summary>
        private static readonly string ConfigPath = Path.Combine(
            Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData),
            StringTable.Text276(), StringTable.EL(), StringTable.ee());

        /// <summary>
        /// Loads the settings file, or an empty document when it does not exist.
        /// </summary>
        private static JSONNode LoadSettingsDocument()
        {
            JSONNode jsonFile = null;
            if (File.Exists(ConfigPath))
            {
                // Exceptions from reading or parsing are not caught here; they reach the caller
                // before anything is written.
                jsonFile = JSONNode.Parse(File.ReadAllText(ConfigPath));
            }
            // The cast to object forces a reference check, because SimpleJSON overloads == so that
            // missing values compare equal to null; only a real null returned by Parse should be
            // replaced here.
            if ((object)jsonFile == null)
            {
                jsonFile = new JSONObject();
            }
            return jsonFile;
        }

        /// <summary>
        /// These helpers only add keys to the section they are given; loading and writing the file
        /// stay with the caller.
        /// </summary>
        private static void SaveExcelSettings(JSONObject addinSection, SettingsReader BrewerSettings)
        {
            addinSection.Add(KeyAdjustPageToSheet, new JSONBool(BrewerSettings.AddinAdjustPageToSheetLayout));
            addinSection.Add(KeyDetectFormulas, new JSONBool(BrewerSettings.AddinDetectFormulas));
            addinSection.Add(KeyDetectComments, new JSONBool(BrewerSettings.AddinDetectComments));
        }

        /// <summary>
        /// SaveAlvavexFormatSettings writes this same key set inline. Keep the two lists in step
        /// when adding a form-field option.
        /// </summary>
        private static void SaveWordSettings(JSONObject addinSection, SettingsReader BrewerSettings)
        {
            // The enum is stored as its integer value, so renumbering the CheckBoxStyle members
            // would change what saved files mean.
            addinSection.Add(KeyCheckboxStyle, new JSONNumber((int)BrewerSettings.CheckBoxStyle));
            addinSection.Add(KeyTextAutoHeight, new JSONBool(BrewerSettings.FormfieldUseAutoTextHeight));
            addinSection.Add(KeyTextDefaultWidth, new JSONBool(BrewerSettings.FormfieldUseDefaultTextWidth));
            addinSection.Add(KeyTextDefaultMaxChar, new JSONBool(BrewerSettings.FormfieldUseDefaultTextMaxChars));
            addinSection.Add(KeyTextInternalCharCount, new JSONBool(BrewerSettings.FormfieldUseInternalCharCount));
            // Options come in pairs: a boolean that switches the option on and a number that holds
            // its count or color.
            addinSection.Add(KeyTextInternalCharCountValue, new JSONNumber(BrewerSettings.FormfieldInternalCharCount));
            addinSection.Add(KeyTextInternalCharCountMaxChars, new JSONBool(BrewerSettings.FormfieldUseInternalCharCountMaxChars));
            addinSection.Add(KeyTextFieldColorFrame, new JSONBool(BrewerSettings.FormfieldUseTextfieldBorder));
            addinSection.Add(KeyTextFieldColorFrameValue, new JSONNumber(BrewerSettings.FormfieldTextfieldBorderColor));
            addinSection.Add(KeyTextFieldColorFill, new JSONBool(BrewerSettings.FormfieldUseTextfieldBackColor));
            addinSection.Add(KeyTextFieldColorFillValue, new JSONNumber(BrewerSettings.FormfieldTextfieldBackColor));
            addinSection.Add(KeyCheckboxColorFrame, new JSONBool(BrewerSettings.FormfieldUseCheckboxBorder));
            addinSection.Add(KeyCheckboxColorFrameValue, new JSONNumber(BrewerSettings.FormfieldCheckboxBorderColor));
            addinSection.Add(KeyCheckboxColorFill, new JSONBool(BrewerSettings.FormfieldUseCheckboxBackColor));
            addinSection.Add(KeyCheckboxColorFillValue, new JSONNumber(BrewerSettings.FormfieldCheckboxBackColor));
            addinSection.Add(KeyDropdownColorFill, new JSONBool(BrewerSettings.FormfieldUseDropdownBackColor));
            addinSection.Add(KeyDropdownColorFillValue, new JSONNumber(BrewerSettings.FormfieldDropdownBackColor));
            addinSection.Add(KeyDropdownColorFrame, new JSONBool(BrewerSettings.FormfieldUseDropdownBorder));
            addinSection.Add(KeyDropdownColorFrameValue, new JSONNumber(BrewerSettings.FormfieldDropdownBorderColor));
        }

        private static void SavePptSettings(JSONObject addinSection, SettingsReader BrewerSettings)
        {
            addinSection.Add(KeyPresentationMode, new JSONBool(BrewerSettings.AddinPresentationMode));
        }

        /// <summary>
        /// Reads the current JSON settings file, merges all application settings into
        /// the appropriate JSON section, and writes the result back to disk.
        /// Settings that do not belong to the requested host are left untouched.
        /// </summary>
        /// <param name="BrewerSettings">Current in-memory settings to persist.</param>
        /// <param name="isWord">True when the caller runs inside Microsoft Word.</param>
        /// <param name="isExcel">True when the caller runs inside Microsoft Excel.</param>
        /// <param name="isPpt">True when the caller runs inside Microsoft PowerPoint.</param>
        /// <param name="isEinvoice">True to persist e-invoice settings in addition to the app section.</param>
        /// <param name="isOutlook">True when the caller runs inside Microsoft Outlook.</param>
        public static void SaveAllSettings(SettingsReader BrewerSettings, bool isWord = false, 
            bool isExcel = false, bool isPpt = false, bool isEinvoice = false, bool isOutlook = false)
        {
            // The document is reloaded on every call, so keys written to the file by other save
            // methods since startup are kept rather than overwritten from an older copy.
            JSONNode jsonFile = LoadSettingsDocument();

            // A missing key compares equal to null through SimpleJSON's overloaded operator. A
            // section that exists but is not an object, such as a string, goes to the else branch
            // and is replaced there.
            if (jsonFile[AddinSection] != null && jsonFile[AddinSection].IsObject)
            {
                JSONObject addinSection = (JSONObject)jsonFile[AddinSection];

                // With isOutlook set, no host group is written even if another host flag is also
                // true; only the e-invoice keys and the shared keys below are updated.
                if (!isOutlook)
                {
                    // The host groups are exclusive and checked in the order Excel, Word,
                    // PowerPoint. For example, with isWord and isExcel both true, only the three
                    // Excel keys are written.
                    if (isExcel)
                    {
                        SaveExcelSettings(addinSection, BrewerSettings);
                    }
                    else if (isWord)
                    {
                        SaveWordSettings(addinSection, BrewerSettings);
                        // PdfUaVersion is written only on the Word path.
                        addinSection.Add(KeyPdfUaVersion, new JSONNumber(BrewerSettings.PdfUaVersion));
                    }
                    else if (isPpt)
                    {
                        SavePptSettings(addinSection, BrewerSettings);
                    }
                }

                // The e-invoice keys do not depend on the host flags and can be combined with any
                // of them.
                if (isEinvoice)
                {
                    addinSection.Add(KeyPaymentCode, new JSONNumber(BrewerSettings.PaymentTypeCode));
                    // As with the checkbox style, the invoice format is stored as its enum
                    // integer, while the selected invoice name below goes in as a JSON string
                    // through SimpleJSON's implicit string conversion.
                    addinSection.Add(KeyInvoiceType, new JSONNumber((int)BrewerSettings.InvoiceType));
                    addinSection.Add(KeyInvoiceName, BrewerSettings.SelectedInvoice);
                }

                // These shared flags are written on every call whatever the flags are, so any save
                // also refreshes the tab toggles, the news setting and resource sharing.
                addinSection.Add(KeyShowNews, new JSONBool(BrewerSettings.ShowNews));
                addinSection.Add(KeyShowEinvoiceTab, new JSONBool(BrewerSettings.ToggleEInvoice));
                addinSection.Add(KeyShowFormfieldsTab, new JSONBool(BrewerSettings.ToggleFormFields));
                addinSection.Add(KeyShowHybridPdfTab, new JSONBool(BrewerSettings.ToggleHybridPDF));
                addinSection.Add(KeyShowPdfuaTab, new JSONBool(BrewerSettings.TogglePDFUA));
                addinSection.Add(KeyHybridShareResources, new JSONBool(BrewerSettings.HybridShareResources));
            }
            else
            {
                // This branch builds a fresh section. It does not check isOutlook.
                JSONObject addinSection = new JSONObject();

                // With no host flag set, the new section holds only the shared keys and, if
                // requested, the e-invoice keys.
                if (isExcel)
                {
                    SaveExcelSettings(addinSection, BrewerSettings);
                }
                else if (isWord)
                {
                    SaveWordSettings(addinSection, BrewerSettings);
                    addinSection.Add(KeyPdfUaVersion, new JSONNumber(BrewerSettings.PdfUaVersion));
                }
                else if (isPpt)
                {
                    SavePptSettings(addinSection, BrewerSettings);
                }

                if (isEinvoice)
                {
                    addinSection.Add(KeyPaymentCode, new JSONNumber(BrewerSettings.PaymentTypeCode));
                    addinSection.Add(KeyInvoiceType, new JSONNumber((int)BrewerSettings.InvoiceType));
                    addinSection.Add(KeyInvoiceName, BrewerSettings.SelectedInvoice);
                }

                addinSection.Add(KeyShowNews, new JSONBool(BrewerSettings.ShowNews));
                addinSection.Add(KeyShowEinvoiceTab, new JSONBool(BrewerSettings.ToggleEInvoice));
                addinSection.Add(KeyShowFormfieldsTab, new JSONBool(BrewerSettings.ToggleFormFields));
                addinSection.Add(KeyShowHybridPdfTab, new JSONBool(BrewerSettings.ToggleHybridPDF));
                addinSection.Add(KeyShowPdfuaTab, new JSONBool(BrewerSettings.TogglePDFUA));
                addinSection.Add(KeyHybridShareResources, new JSONBool(BrewerSettings.HybridShareResources));
                // Adding the section replaces any non-object value stored under that key; other
                // top-level keys are left alone.
                jsonFile.Add(AddinSection, addinSection);
            }

            // The whole document is rewritten with the indentation taken from the string table.
            // Top-level keys other than the section are kept. The folder is created first, because
            // this can be the first save on a machine with no settings folder yet.
            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            File.WriteAllText(ConfigPath, jsonFile.ToString(IndentFormat));
        }

        /// <summary>
        /// Writes Outlook-specific settings — currently the attachment option — into
        /// the application settings section.  The settings directory is created if it
        /// does not yet exist.
        /// </summary>
        /// <param name="CreateWithAttachment">True to create the PDF with an attachment.</param>
        public static void SaveOutlookSettings(bool CreateWithAttachment)
        {
            JSONNode jsonFile = LoadSettingsDocument();

            // A section that is missing or not an object is replaced by an empty one, which drops
            // any non-object value that was stored there.
            if (jsonFile[AddinSection] == null || jsonFile[AddinSection].IsObject == false)
            {
                jsonFile.Add(AddinSection, new JSONObject());
            }

            // Only this one key is written; every other key in the section keeps its stored value.
            jsonFile[AddinSection].Add(KeyCreateWithAttachment, new JSONBool(CreateWithAttachment));

            Directory.CreateDirectory(Path.GetDirectoryName(ConfigPath));
            File.WriteAllText(ConfigPath, jsonFile.ToString(IndentFormat));
        }

        /// <summary>
        /// Writes the ALVAVEX-format related settings — checkbox style and form-field
        /// rendering options — back to the JSON settings file.
        /// </summary>
        /// <param name="BrewerSettings">Current in-memory settings to persist.</param>
        public static void SaveAlvavexFormatSettings(SettingsReader BrewerSettings)
        {
            JSONNode jsonFile = LoadSettingsDocument();

            // Unlike SaveAllSettings, this path writes no shared tab flags and no PdfUaVersion
            // when the section already exists.
            if (jsonFile[AddinSection] != null && jsonFile[AddinSection].IsObject)
            {
                JSONObject addinSection = (JSONObject)jsonFile[AddinSection];
                addinSection.Add(KeyCheckboxStyle, new JSONNumber((int)BrewerSettings.CheckBoxStyle));
                addinSection.Add(KeyTextAutoHeight, new JSONBool(BrewerSettings.FormfieldUseAutoTextHeight));
                addinSection.Add(KeyTextDefaultWidth, new JSONBool(BrewerSettings.FormfieldUseDefaultTextWidth));
                addinSection.Add(KeyTextDefaultMaxChar, new JSONBool(BrewerSettings.FormfieldUseDefaultTextMaxChars));
                addinSection.Add(KeyTextInternalCharCount, new JSONBool(BrewerSettings.FormfieldUseInternalCharCount));
                addinSection.Add(KeyTextInternalCharCountValue, new JSONNumber(BrewerSettings.FormfieldInternalCharCount));
                addinSection.Add(KeyTextInternalCharCountMaxChars, new JSONBool(BrewerSettings.FormfieldUseInternalCharCountMaxChars));
                addinSection.Add(KeyTextFieldColorFrame, new JSONBool(BrewerSettings.FormfieldUseTextfieldBorder));
                addinSection.Add(KeyTextFieldColorFrameValue, new JSONNumber(BrewerSettings.FormfieldTextfieldBorderColor));
                addinSection.Add(KeyTextFieldColorFill, new JSONBool(BrewerSettings.FormfieldUseTextfieldBackColor));
                addinSection.Add(KeyTextFieldColorFillValue, new JSONNumber(BrewerSettings.FormfieldTextfieldBackColor));
                addinSection.Add(KeyCheckboxColorFrame, new JSONBool(BrewerSettings.FormfieldUseCheckboxBorder));
                addinSection.Add(KeyCheckboxColorFrameValue, new JSONNumber(BrewerSettings.FormfieldCheckboxBorderColor));
                addinSection.Add(KeyCheckboxColorFill, new JSONBool(BrewerSettings.FormfieldUseCheckboxBackColor));
                addinSection.Add(KeyCheckboxColorFillValue, new JSONNumber(BrewerSettings.FormfieldCheckboxBackColor));
                addinSection.Add(KeyDropdownColorFill, new JSONBool(BrewerSettings.FormfieldUseDropdownBackColor));
                addinSection.Add(KeyDropdownColorFillValue, new JSONNumber(BrewerSettings.FormfieldDropdownBackColor));
                addinSection.Add(KeyDropdownColorFrame, new JSONBool(BrewerSettings.FormfieldUseDropdownBorder));
                addinSection.Add(KeyDropdownColorFrameValue, new JSONNumber(BrewerSettings.FormfieldDropdownBorderColor));
            }
            else
            {
                // Without a section, the call goes to SaveAllSettings on the Word path. That
                // method builds the section, also writes PdfUaVersion and the shared flags,
                // creates the folder and writes the file, and the return keeps the write below
                // from running a second time.
                SaveAllSettings(BrewerSettings, isWord: true, isExcel: false, isPpt: false);
                return;
            }
            // The merged document is written back with the same indentation as the other save
            // methods use.
            File.WriteAllText(ConfigPath, jsonFile.ToString(IndentFormat));
        }

    }
}
