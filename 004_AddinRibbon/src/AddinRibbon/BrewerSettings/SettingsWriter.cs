/*
 * Persists the current SettingsReader values into the user settings JSON file by
 * read-modify-write. ParseSettingsFile loads the file or starts from an empty JSON object. A save
 * method then writes values into the object under the addin-options key, and the whole tree is
 * serialized back over the same file. SimpleJSON's Add on an object replaces an existing key, so
 * keys a method does not touch survive from the earlier file. SaveAllSettings picks which host's
 * keys to write from its flags, SaveOutlookSettings sets one key, and SaveAlvavexFormatSettings
 * updates only the form-field keys.
 */
using AddinRibbon.Interfaces;
using ValbeVio;
using ValbeVio.Properties;
using Microsoft.Office.Interop.Excel;
using SimpleJSON;
using System;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Security.Cryptography;

namespace AddinRibbon.BrewerSettings
{
    /// <summary>
    /// Class for writing settings to the user settings file in the roaming application data folder
    /// otherwise the user.settings file will be overwritten by the generator
    /// </summary>
    public class SettingsWriter
    {

        /// <summary>
        /// This is built from the same parts as the path in SettingsReaderQuick, so a value written
        /// here is read back there on the next load. That read comes after the spool file, so it
        /// overrides the spool value for every key that reader applies without the only-new flag.
        /// </summary>
        private static readonly string UserSettingsPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Resources.SettingWriter_SettingsPath, Resources.ApplicationName, Resources.SettingWriter_User_Filename);

        /// <summary>
        /// Returns the parsed root of the user settings file. When the file does not exist or
        /// parsing yields null, it returns a new empty JSON object instead, so every save method
        /// can add to the result without its own null check.
        /// </summary>
        static private JSONNode ParseSettingsFile()
        {
            JSONNode Node = null;
            if (File.Exists(UserSettingsPath))
            {
                string json = File.ReadAllText(UserSettingsPath);
                Node = JSON.Parse(json);
            }
            if (Node == null)
            {
                Node = new JSONObject();
            }
            return Node;
        }

        /// <summary>
        /// Writes one host's settings into the addin-options object. The isExcel, isWord and isPpt
        /// checks form an else-if chain, so at most one host block runs and Excel wins; with
        /// isExcel and isWord both true, only the three Excel keys are written. E-invoice keys
        /// depend only on isEinvoice, and the six toggles at the end are written on every call.
        /// Every key outside the chosen set keeps its stored value.
        /// </summary>
        static public void SaveAllSettings(SettingsReader BrewerSettings, bool isWord = false, bool isExcel = false, bool isPpt = false, bool isEinvoice = false, bool isOutlook = false)
        {
            JSONNode Node = ParseSettingsFile();
            // The merge branch is taken only when the key exists and holds an object. A missing
            // key, or a value of another JSON type, goes to the else branch, which builds a fresh
            // options object.
            if (Node[Resources.Settings_AddinOptions] != null && Node[Resources.Settings_AddinOptions].IsObject)
            {
                // With isOutlook set, no host block runs in this branch, so only the e-invoice and
                // common keys are refreshed.
                if (!isOutlook)
                {
                    if (isExcel)
                    {
                        // Each Add replaces the key if it is already present, so repeated saves
                        // update values in place instead of adding entries.
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinAccessibilityForExcelAdjustPageToSheetLayout, new JSONBool(BrewerSettings.AddinAdjustPageToSheetLayout));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinDetectFormulas, new JSONBool(BrewerSettings.AddinDetectFormulas));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinDetectComments, new JSONBool(BrewerSettings.AddinDetectComments));
                    }
                    else if (isWord)
                    {
                        // The enum is stored as its integer value, so a reader has to cast the
                        // number back to CheckBoxStyle.
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldCheckBoxStyle, new JSONNumber((int)BrewerSettings.CheckBoxStyle));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseAutoTextHeight, new JSONBool(BrewerSettings.FormfieldUseAutoTextHeight));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDefaultTextWidth, new JSONBool(BrewerSettings.FormfieldUseDefaultTextWidth));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDefaultMaxChars, new JSONBool(BrewerSettings.FormfieldUseDefaultTextMaxChars));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseInternalCharCount, new JSONBool(BrewerSettings.FormfieldUseInternalCharCount));
                        // Numeric values, such as the internal char count (default 15) and the
                        // colors below, are written as JSON numbers holding the int property.
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldInternalCharCount, new JSONNumber(BrewerSettings.FormfieldInternalCharCount));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseInternalCharCountMaxChars, new JSONBool(BrewerSettings.FormfieldUseInternalCharCountMaxChars));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseTextfieldBorder, new JSONBool(BrewerSettings.FormfieldUseTextfieldBorder));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldTextfieldBorderColor, new JSONNumber(BrewerSettings.FormfieldTextfieldBorderColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseTextfieldBackColor, new JSONBool(BrewerSettings.FormfieldUseTextfieldBackColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldTextfieldBackColor, new JSONNumber(BrewerSettings.FormfieldTextfieldBackColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseCheckboxBorder, new JSONBool(BrewerSettings.FormfieldUseCheckboxBorder));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldCheckboxBorderColor, new JSONNumber(BrewerSettings.FormfieldCheckboxBorderColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseCheckboxBackColor, new JSONBool(BrewerSettings.FormfieldUseCheckboxBackColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldCheckboxBackColor, new JSONNumber(BrewerSettings.FormfieldCheckboxBackColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDropdownBackColor, new JSONBool(BrewerSettings.FormfieldUseDropdownBackColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldDropdownBackColor, new JSONNumber(BrewerSettings.FormfieldDropdownBackColor));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDropdownBorder, new JSONBool(BrewerSettings.FormfieldUseDropdownBorder));
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldDropdownBorderColor, new JSONNumber(BrewerSettings.FormfieldDropdownBorderColor));
                        // PdfUaVersion is written only in the Word block, so saving for Excel or
                        // PowerPoint leaves its stored value untouched.
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinPDFUA, new JSONNumber(BrewerSettings.PdfUaVersion));
                    }
                    else if (isPpt)
                    {
                        // PowerPoint contributes only the presentation-mode flag.
                        Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinAccessibilityForPPTPresentationMode, new JSONBool(BrewerSettings.AddinPresentationMode));
                    }
                }

                // This block is independent of the host flags and of isOutlook, so any host can
                // persist its e-invoice choices when the caller passes isEinvoice.
                if (isEinvoice)
                {
                    Node[Resources.Settings_AddinOptions].Add(Resources.Settings_EInvoicePaymentTypeCode, new JSONNumber(BrewerSettings.PaymentTypeCode));
                    // InvoiceType is saved as the enum's integer, and PaymentTypeCode (default 30)
                    // is saved as given.
                    Node[Resources.Settings_AddinOptions].Add(Resources.Settings_EInvoiceType, new JSONNumber((int)BrewerSettings.InvoiceType));
                    // SelectedInvoice is a string and becomes a JSON string through SimpleJSON's
                    // implicit conversion. Its default is Resources.Empty.
                    Node[Resources.Settings_AddinOptions].Add(Resources.Settings_EInvoiceSelected, BrewerSettings.SelectedInvoice);
                }

                // These six keys are written on every call, whatever the flags, so the stored
                // toggles and the news and resource-sharing options always match the settings
                // object.
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_ShowNews, new JSONBool(BrewerSettings.ShowNews));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_EInvoiceOption, new JSONBool(BrewerSettings.ToggleEInvoice));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_FormfieldOption, new JSONBool(BrewerSettings.ToggleFormFields));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_HybridPDFOption, new JSONBool(BrewerSettings.ToggleHybridPDF));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_PdfUaOption, new JSONBool(BrewerSettings.TogglePDFUA));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_HybridPDFShareResources, new JSONBool(BrewerSettings.HybridShareResources));
            
            }
            else
            {
                // No usable options object exists, so a fresh one is built with the same keys.
                // Node.Add below then puts it in place of whatever non-object value sat under the
                // key.
                JSONObject AddinOptions = new JSONObject();
                // This uses the same else-if precedence as the merge branch: Excel first, then
                // Word, then PowerPoint.
                if (isExcel)
                {
                    AddinOptions.Add(Resources.Settings_AddinAccessibilityForExcelAdjustPageToSheetLayout, new JSONBool(BrewerSettings.AddinAdjustPageToSheetLayout));
                    AddinOptions.Add(Resources.Settings_AddinDetectFormulas, new JSONBool(BrewerSettings.AddinDetectFormulas));
                    AddinOptions.Add(Resources.Settings_AddinDetectComments, new JSONBool(BrewerSettings.AddinDetectComments));
                }
                else if (isWord)
                {
                    AddinOptions.Add(Resources.Settings_AddinFormfieldCheckBoxStyle, new JSONNumber((int)BrewerSettings.CheckBoxStyle));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseAutoTextHeight, new JSONBool(BrewerSettings.FormfieldUseAutoTextHeight));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseDefaultTextWidth, new JSONBool(BrewerSettings.FormfieldUseDefaultTextWidth));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseDefaultMaxChars, new JSONBool(BrewerSettings.FormfieldUseDefaultTextMaxChars));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseInternalCharCount, new JSONBool(BrewerSettings.FormfieldUseInternalCharCount));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldInternalCharCount, new JSONNumber(BrewerSettings.FormfieldInternalCharCount));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseInternalCharCountMaxChars, new JSONBool(BrewerSettings.FormfieldUseInternalCharCountMaxChars));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseTextfieldBorder, new JSONBool(BrewerSettings.FormfieldUseTextfieldBorder));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldTextfieldBorderColor, new JSONNumber(BrewerSettings.FormfieldTextfieldBorderColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseTextfieldBackColor, new JSONBool(BrewerSettings.FormfieldUseTextfieldBackColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldTextfieldBackColor, new JSONNumber(BrewerSettings.FormfieldTextfieldBackColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseCheckboxBorder, new JSONBool(BrewerSettings.FormfieldUseCheckboxBorder));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldCheckboxBorderColor, new JSONNumber(BrewerSettings.FormfieldCheckboxBorderColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseCheckboxBackColor, new JSONBool(BrewerSettings.FormfieldUseCheckboxBackColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldCheckboxBackColor, new JSONNumber(BrewerSettings.FormfieldCheckboxBackColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseDropdownBackColor, new JSONBool(BrewerSettings.FormfieldUseDropdownBackColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldDropdownBackColor, new JSONNumber(BrewerSettings.FormfieldDropdownBackColor));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldUseDropdownBorder, new JSONBool(BrewerSettings.FormfieldUseDropdownBorder));
                    AddinOptions.Add(Resources.Settings_AddinFormfieldDropdownBorderColor, new JSONNumber(BrewerSettings.FormfieldDropdownBorderColor));
                    AddinOptions.Add(Resources.Settings_AddinPDFUA, new JSONNumber(BrewerSettings.PdfUaVersion));
                }
                else if (isPpt)
                {
                    AddinOptions.Add(Resources.Settings_AddinAccessibilityForPPTPresentationMode, new JSONBool(BrewerSettings.AddinPresentationMode));
                }

                // The e-invoice keys again depend only on isEinvoice.
                if (isEinvoice)
                {
                    AddinOptions.Add(Resources.Settings_EInvoicePaymentTypeCode, new JSONNumber(BrewerSettings.PaymentTypeCode));
                    AddinOptions.Add(Resources.Settings_EInvoiceType, new JSONNumber((int)BrewerSettings.InvoiceType));
                    AddinOptions.Add(Resources.Settings_EInvoiceSelected, BrewerSettings.SelectedInvoice);
                }

                // These common keys are written unconditionally, as in the merge branch. With the
                // same flags and isOutlook false, both paths therefore write the same key set.
                AddinOptions.Add(Resources.Settings_ShowNews, new JSONBool(BrewerSettings.ShowNews));
                AddinOptions.Add(Resources.Settings_EInvoiceOption, new JSONBool(BrewerSettings.ToggleEInvoice));
                AddinOptions.Add(Resources.Settings_FormfieldOption, new JSONBool(BrewerSettings.ToggleFormFields));
                AddinOptions.Add(Resources.Settings_HybridPDFOption, new JSONBool(BrewerSettings.ToggleHybridPDF));
                AddinOptions.Add(Resources.Settings_PdfUaOption, new JSONBool(BrewerSettings.TogglePDFUA));
                AddinOptions.Add(Resources.Settings_HybridPDFShareResources, new JSONBool(BrewerSettings.HybridShareResources));
                
                // Attaches the new object to the root, replacing any non-object value that the key
                // held before.
                Node.Add(Resources.Settings_AddinOptions, AddinOptions);
            }

            // Creates the folder chain under ApplicationData if it is missing and leaves existing
            // folders alone, so the write below does not fail on a first run.
            Directory.CreateDirectory(Path.GetDirectoryName(UserSettingsPath));
            // Overwrites the whole file with the merged tree, indented by the resource indent
            // value. Keys not touched by this call are kept, because they were part of the parsed
            // tree.
            File.WriteAllText(UserSettingsPath, Node.ToString(Resources.SettingWriter_Indent));
        }

        /// <summary>
        /// Makes sure the options object exists, putting an empty object in place of a missing or
        /// non-object value, then sets only the create-with-attachment flag. SettingsReaderQuick
        /// reads this key from inside the options object, so the value written here is what it
        /// loads next time.
        /// </summary>
        public static void SaveOutlookSettings(bool CreateWithAttachment)
        {
            JSONNode Node = ParseSettingsFile();
            if (Node[Resources.Settings_AddinOptions] == null || !Node[Resources.Settings_AddinOptions].IsObject)
            {
                Node.Add(Resources.Settings_AddinOptions, new JSONObject());
            }
            // Other keys in the options object are kept; only this one is added or replaced.
            Node[Resources.Settings_AddinOptions].Add(Resources.Settings_OutlookCreateWithAttachment, new JSONBool(CreateWithAttachment));
            Directory.CreateDirectory(Path.GetDirectoryName(UserSettingsPath));
            File.WriteAllText(UserSettingsPath, Node.ToString(Resources.SettingWriter_Indent));
        }

        /// <summary>
        /// Stores the word or excel form field settings, so that the order management system uses the same settings
        /// </summary>
        /// <param name="BrewerSettings">Settings to store</param>
        public static void SaveAlvavexFormatSettings(SettingsReader BrewerSettings)
        {
            JSONNode Node = ParseSettingsFile();
            // The form-field keys are merged only into an existing options object. They mirror the
            // Word block of SaveAllSettings, except PdfUaVersion, which is not written here.
            if (Node[Resources.Settings_AddinOptions] != null && Node[Resources.Settings_AddinOptions].IsObject)
            {
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldCheckBoxStyle, new JSONNumber((int)BrewerSettings.CheckBoxStyle));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseAutoTextHeight, new JSONBool(BrewerSettings.FormfieldUseAutoTextHeight));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDefaultTextWidth, new JSONBool(BrewerSettings.FormfieldUseDefaultTextWidth));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDefaultMaxChars, new JSONBool(BrewerSettings.FormfieldUseDefaultTextMaxChars));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseInternalCharCount, new JSONBool(BrewerSettings.FormfieldUseInternalCharCount));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldInternalCharCount, new JSONNumber(BrewerSettings.FormfieldInternalCharCount));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseInternalCharCountMaxChars, new JSONBool(BrewerSettings.FormfieldUseInternalCharCountMaxChars));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseTextfieldBorder, new JSONBool(BrewerSettings.FormfieldUseTextfieldBorder));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldTextfieldBorderColor, new JSONNumber(BrewerSettings.FormfieldTextfieldBorderColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseTextfieldBackColor, new JSONBool(BrewerSettings.FormfieldUseTextfieldBackColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldTextfieldBackColor, new JSONNumber(BrewerSettings.FormfieldTextfieldBackColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseCheckboxBorder, new JSONBool(BrewerSettings.FormfieldUseCheckboxBorder));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldCheckboxBorderColor, new JSONNumber(BrewerSettings.FormfieldCheckboxBorderColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseCheckboxBackColor, new JSONBool(BrewerSettings.FormfieldUseCheckboxBackColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldCheckboxBackColor, new JSONNumber(BrewerSettings.FormfieldCheckboxBackColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDropdownBackColor, new JSONBool(BrewerSettings.FormfieldUseDropdownBackColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldDropdownBackColor, new JSONNumber(BrewerSettings.FormfieldDropdownBackColor));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldUseDropdownBorder, new JSONBool(BrewerSettings.FormfieldUseDropdownBorder));
                Node[Resources.Settings_AddinOptions].Add(Resources.Settings_AddinFormfieldDropdownBorderColor, new JSONNumber(BrewerSettings.FormfieldDropdownBorderColor));
            }
            else
            {
                // Without an options object, SaveAllSettings with isWord true builds one holding
                // the Word keys plus the common toggles, then writes the file itself, creating the
                // folder if needed.
                SaveAllSettings(BrewerSettings, true);
                // The return is needed because the Node held here still lacks the options object.
                // Writing it would replace the file that SaveAllSettings just saved.
                return;
            }

            // This writes back to the same file that was read. Unlike SaveAllSettings, it does not
            // create the folder.
            File.WriteAllText(UserSettingsPath, Node.ToString(Resources.SettingWriter_Indent));
        }
    }
}
