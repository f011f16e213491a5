using AddinRibbon.BrewerSettings;
using SimpleJSON;
using System;

namespace AddinRibbon
{
    /// <summary>
    /// Field kinds that AddFormField can insert.
    /// </summary>
    public enum FormField
    {
        CheckBox,
        RadioButton,
        EditBox,
        Signature
    }
}

namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Class for handling office Form Fields and Controls for PDF Generation.
    /// </summary>
    public interface IFormFieldsHandler
    {
        /// <summary>
        /// Gets the data of the RTF of the current document (for hybrid PDF).
        /// </summary>
        /// <param name="TempPath">The temporary folder where the RTF file is exported.</param>
        /// <returns>The file content as a string.</returns>
        string GetRtf(string TempPath);
        /// <summary>
        /// Checks if the current document has legacy form controls .
        /// </summary>
        /// <returns>True if legacy controls are in the worksheet. False otherwise.</returns>
        bool ContainsLegacyControls();
        /// <summary>
        /// Add a form field.
        /// </summary>
        /// <param name="Field">The field to add.</param>
        void AddFormField(FormField Field);
        /// <summary>
        /// Exports the form controls metadata in JSON format.
        /// </summary>
        /// <param name="CheckBoxStyle">The checkbox style in string format.</param>
        /// <param name="Input">A string in JSON format tom add to the existing form field editor metadata as a complementart information.</param>
        /// <returns>A Tuple containing first the metadata of the form fields and second the redact metadata as JSONArray.</returns>
        Tuple<JSONObject, JSONArray> ExportFormFields(CheckBoxStyle CheckBoxStyle, string Input = null);
    }
}
