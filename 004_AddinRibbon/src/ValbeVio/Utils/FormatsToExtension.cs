/*
 * Maps Excel save-format enum values to file-extension strings held in the project's Strings
 * resources, so a caller can look up the extension for a workbook's format.
 */
using Microsoft.Office.Interop.Excel;
using System.Collections.Generic;
using ValbeVio.Properties;

namespace ValbeVio.Utils
{
    static class FormatsToExtension
    {
        /// <summary>
        /// Several formats share one extension: legacy xlExcel2 through xlExcel8 and
        /// xlWorkbookNormal, the four CSV variants, the six text variants and the three DBF
        /// versions each collapse to one value. The readonly modifier only stops the field from
        /// being reassigned; the dictionary's contents can still be changed. Resource values are
        /// read once, when the class is first used. Looking up an unlisted XlFileFormat with the
        /// indexer throws KeyNotFoundException, so callers that may see other formats should use
        /// TryGetValue.
        /// </summary>
        public static readonly Dictionary<XlFileFormat, string> Dictionary = new Dictionary<XlFileFormat, string>
        {
            { XlFileFormat.xlExcel2, Strings.ExcelFormatExtension },
            { XlFileFormat.xlExcel2FarEast, Strings.ExcelFormatExtension },
            { XlFileFormat.xlExcel3, Strings.ExcelFormatExtension },
            { XlFileFormat.xlExcel4, Strings.ExcelFormatExtension },
            { XlFileFormat.xlExcel5, Strings.ExcelFormatExtension },
            { XlFileFormat.xlExcel8, Strings.ExcelFormatExtension },
            { XlFileFormat.xlWorkbookNormal, Strings.ExcelFormatExtension },
            { XlFileFormat.xlExcel4Workbook, Strings.ExcelMacroFormatExtension },
            { XlFileFormat.xlOpenXMLWorkbook, Strings.OpenXMLFormatExtension },
            { XlFileFormat.xlExcel12, Strings.ExcelBinaryFormatExtension },
            { XlFileFormat.xlOpenXMLWorkbookMacroEnabled, Strings.OpenXMLMacroFormatExtension },
            { XlFileFormat.xlTemplate, Strings.ExcelTemplateFormatExtension },
            { XlFileFormat.xlOpenXMLTemplate, Strings.OpenXMLTemplateFormatExtension },
            { XlFileFormat.xlOpenXMLTemplateMacroEnabled, Strings.OpenXMLTemplateMacroFormatExtension },
            { XlFileFormat.xlAddIn, Strings.ExcelAddinFormatExtension },
            { XlFileFormat.xlOpenXMLAddIn, Strings.OpenXmlAddinFormat },
            { XlFileFormat.xlCSV, Strings.CommaSeparatedValuesExtension },
            { XlFileFormat.xlCSVMac, Strings.CommaSeparatedValuesExtension },
            { XlFileFormat.xlCSVMSDOS, Strings.CommaSeparatedValuesExtension },
            { XlFileFormat.xlCSVWindows, Strings.CommaSeparatedValuesExtension },
            { XlFileFormat.xlCurrentPlatformText, Strings.TabDelimitedTextExtension },
            { XlFileFormat.xlTextMac, Strings.TabDelimitedTextExtension },
            { XlFileFormat.xlTextMSDOS, Strings.TabDelimitedTextExtension },
            { XlFileFormat.xlTextPrinter, Strings.TabDelimitedTextExtension },
            { XlFileFormat.xlTextWindows, Strings.TabDelimitedTextExtension },
            { XlFileFormat.xlUnicodeText, Strings.TabDelimitedTextExtension },
            { XlFileFormat.xlDIF, Strings.DifferenceTextExtension },
            { XlFileFormat.xlDBF2, Strings.DatabaseDataExtension },
            { XlFileFormat.xlDBF3, Strings.DatabaseDataExtension },
            { XlFileFormat.xlDBF4, Strings.DatabaseDataExtension },
            { XlFileFormat.xlOpenDocumentSpreadsheet, Strings.OpenDocumentFormat },
            { XlFileFormat.xlHtml, Strings.HtmlExtension },
            { XlFileFormat.xlWebArchive, Strings.MhtExtension },
            { XlFileFormat.xlXMLSpreadsheet, Strings.XmlSpreadsheetExtension },
        };
    }
}
