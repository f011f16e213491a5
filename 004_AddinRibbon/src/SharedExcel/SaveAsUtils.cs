/*
 * Writes an Open XML copy of the active workbook to disk so its styles can be edited with the Open
 * XML SDK, and returns the copy's full path through the ref parameter by appending the right
 * extension to the name passed in. A workbook whose FullName is not an absolute file URI is first saved
 * by the user to a chosen path, after a confirmation that raises CancelException on Cancel. Open
 * XML and binary workbooks are copied with SaveCopyAs; any other format goes through SaveAs, which
 * rebinds Excel to the new file, so the copy is then closed and the original reopened and
 * activated.
 */
using AddinRibbon.Exceptions;
using AddinRibbon.Utils;
using Microsoft.Office.Interop.Excel;
using System;
using System.IO;
using System.Windows.Forms;
using Excel = Microsoft.Office.Interop.Excel;

namespace SharedExcel
{
    public class SaveAsUtils
    {
        /// <summary>
        /// Gets the current active workbook and saves a copy of it as an OOXML file.
        /// Before tampering with Styles it is required to have an OOXML file.
        /// If the active workbook is *.xlsx/*.xlsm/*.xlsb/*.xltx/*.xltm we save a copy with the same extension
        /// Otherwise we save it as *.xlsx or *.xlsm (if it contains Macros) and reopen the original workbook
        /// 
        /// Used before appliying styles using OpenXml
        /// </summary>
        /// <param name="Application"></param>
        /// <param name="Manager"></param>
        /// <param name="WorkbookCopyFileName"></param>
        public static void SaveAsTemporaryOpenXML(Excel.Application Application, CustomResourceManager Manager, ref string WorkbookCopyFileName)
        {
            string fullWorkbookFileName = Application.ActiveWorkbook.FullName;
            // A never-saved workbook has a bare FullName such as Book1, which does not parse as an
            // absolute URI and so takes this branch.
            bool isFileLocal = Uri.TryCreate(fullWorkbookFileName, UriKind.Absolute, out Uri uri) && uri.IsFile;
            if (!isFileLocal)
            {
                string questionMessage = Manager.GetString("msgChangeCloudURI");
                DialogResult res = MessageBox.Show(Win32WindowWrapper.FromHandle(Application.Hwnd), questionMessage, Manager.GetString("dlgALVAVEX"), MessageBoxButtons.OKCancel, MessageBoxIcon.Asterisk);
                if (res == DialogResult.Cancel)
                {
                    throw new CancelException();
                }
                string FileSaveAsFilename = "Error";
                try
                {
                    // When the user cancels, Excel returns False instead of a path, and the
                    // assignment to a string throws; the catch turns that, like any other failure
                    // here, into CancelException.
                    FileSaveAsFilename = Application.GetSaveAsFilename(Type.Missing, "Excel files (*.xlsx*), *.xlsx*", Type.Missing, Type.Missing, Type.Missing);
                }
                catch
                {
                    throw new CancelException();
                }
                Application.ActiveWorkbook.SaveAs(FileSaveAsFilename, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                // Refreshed so that the reopen below uses the path the user just chose, not the
                // old name.
                fullWorkbookFileName = Application.ActiveWorkbook.FullName;
            }
            // Captured before any SaveAs so the original workbook can be reactivated by this name
            // after it is reopened.
            string ActiveWorkbookFileName = Application.ActiveWorkbook.Name;
            string FileExtension = Path.GetExtension(ActiveWorkbookFileName).ToLower();

            if (FileExtension.Equals(".xlsx") || FileExtension.Equals(".xltx") || FileExtension.Equals(".xltm") || FileExtension.Equals(".xlsm") || FileExtension.Equals(".xlsb"))
            {
                // The caller passes a path without an extension, e.g. C:\Temp\copy with .xlsm
                // becomes C:\Temp\copy.xlsm.
                WorkbookCopyFileName = WorkbookCopyFileName + FileExtension;
                // SaveCopyAs leaves the open workbook bound to its own file, so nothing has to be
                // reopened in this branch.
                Application.ActiveWorkbook.SaveCopyAs(WorkbookCopyFileName);
            }
            else
            {
                // if the current format is not an OOXML or binary format we need to save it as OOXML, close the copy and reopen the original file.
                // otherwise changing the styles will fail
                if (Application.ActiveWorkbook.HasVBProject)
                {
                    if (FileExtension.Equals(".xltx"))
                    {
                        //xlOpenXMLTemplateMacroEnabled
                        WorkbookCopyFileName = WorkbookCopyFileName + ".xltm";
                        Application.ActiveWorkbook.SaveAs(WorkbookCopyFileName, Excel.XlFileFormat.xlOpenXMLTemplateMacroEnabled, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                    else
                    {
                        // A workbook with a VBA project is saved macro-enabled, since the plain
                        // .xlsx format cannot hold macros.
                        WorkbookCopyFileName = WorkbookCopyFileName + ".xlsm";
                        Application.ActiveWorkbook.SaveAs(WorkbookCopyFileName, Excel.XlFileFormat.xlOpenXMLWorkbookMacroEnabled, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                }
                else
                {
                    if (FileExtension.Equals(".xltx"))
                    {
                        WorkbookCopyFileName = WorkbookCopyFileName + ".xltx";
                        Application.ActiveWorkbook.SaveAs(WorkbookCopyFileName, Excel.XlFileFormat.xlOpenXMLTemplateMacroEnabled, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                    else
                    {
                        WorkbookCopyFileName = WorkbookCopyFileName + ".xlsx";
                        Application.ActiveWorkbook.SaveAs(WorkbookCopyFileName, Excel.XlFileFormat.xlOpenXMLWorkbook, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Excel.XlSaveAsAccessMode.xlNoChange, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);
                    }
                }
                // After SaveAs, the active workbook is the copy; it is found by file name, closed
                // without saving, and the original is reopened from fullWorkbookFileName and
                // activated, so the user keeps working on their own file.
                foreach (Excel.Workbook book in Application.Workbooks)
                {
                    if (book.Name.Equals(Path.GetFileName(WorkbookCopyFileName)))
                    {
                        book.Close(false);
                        Application.Workbooks.Open(fullWorkbookFileName, false);
                        Application.Workbooks[ActiveWorkbookFileName].Activate();
                        // Stops iterating a collection that was just changed by Close and Open.
                        break; // 👈 Esce dal ciclo una volta chiuso il primo

                    }
                }
            }
            // Final check for every branch; the message is a resource key, not display text.
            if (!File.Exists(WorkbookCopyFileName))
            {
                throw new Exception("msgErrorReadingFile");
            }
        }

        /// <summary>
        /// Appends _0, _1 and so on to the original base name until no file exists, e.g. if r.xlsx
        /// and r_0.xlsx exist it returns r_1.xlsx in the same folder; returns the input unchanged
        /// if it does not exist.
        /// </summary>
        private static string GetUniqueFile(string fullfilename)
        {
            var newFileName = fullfilename;
            int i = 0;
            while (File.Exists(newFileName))
            {
                newFileName = Path.Combine(Path.GetDirectoryName(fullfilename), Path.GetFileNameWithoutExtension(fullfilename) + "_" + i + Path.GetExtension(fullfilename));
                i++;
            }
            return newFileName;
        }
    }
}
