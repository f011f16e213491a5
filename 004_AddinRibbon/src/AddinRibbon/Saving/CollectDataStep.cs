/*
 * Gathers everything a PDF creation run needs into a CreationParameters object while a modal
 * progress dialog is shown. CollectData runs CollectDataWorker on a BackgroundWorker, captures any
 * exception in the completion handler and rethrows it after ShowDialog returns. The worker copies
 * settings and metadata from SavingParameters and prepares the temp folder and the document name.
 * Unless only basic data is wanted, it then hands off to one of three add-in-specific collectors,
 * chosen by which interface the add-in implements. Hybrid, e-invoice, shape and parent-process
 * data are added afterwards in both modes.
 */
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;

using AddinRibbon.BrewerSettings;
using AddinRibbon.Dialogs;
using AddinRibbon.Exceptions;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;

namespace AddinRibbon.Saving
{
    static class CollectDataStep
    {
        /// <summary>
        /// Blocks the caller until the progress dialog closes, then returns Result. Result and
        /// CoreWorkerException are shared with the lambdas below by closure. The worker fills
        /// Result in place, so the caller gets the same object the worker wrote to. With
        /// onlyBasicData the add-in-specific export is skipped.
        /// </summary>
        public static CreationParameters CollectData(SavingParameters Configuration, bool onlyBasicData = false)
        {
            // Declare Result
            CreationParameters Result = new CreationParameters();

            // Declare Worker Exception
            Exception CoreWorkerException = null;

            // Define Worker Job
            var Worker = new BackgroundWorker();
            // DoWork runs on a thread-pool thread, so CollectDataWorker and the add-in calls it
            // makes run off the UI thread. An exception thrown there is caught by BackgroundWorker
            // and arrives as e.Error in the completed handler.
            Worker.DoWork += (s, e) =>
            {
                CollectDataWorker(Configuration, Result, onlyBasicData);
            };


            // Define Completed Handler
            Worker.RunWorkerCompleted += (s, e) =>
            {
                // The error is logged and stored rather than thrown here, so that CollectData can
                // rethrow it to its own caller after ShowDialog returns.
                if (e.Error != null)
                {
                    QuickLogger.LogError(Configuration.ResourceManager.GetString("General_ERROR"), e.Error.Message);
                    CoreWorkerException = e.Error;
                    return;
                }
                if (e.Cancelled)
                {
                    QuickLogger.LogError(Configuration.ResourceManager.GetString("SavingStep_Cancelled"));
                }
            };


            // Define Window
            var PleaseWaitWindow = new ProgressDialog(Configuration.ResourceManager, Worker,
                                                      Configuration.ResourceManager.GetString("SavingStep_CollectDataTitle"));


            // Center on owner
            RibbonUtils.CenterOnOwner(PleaseWaitWindow, Configuration.Hwnd, Configuration.IsMaximized);

            // Execute Dialog Window
            PleaseWaitWindow.ShowDialog();

            // Check Error
            if (CoreWorkerException != null)
            {
                // Rethrowing here means the caller gets the worker's exception instead of a partly
                // filled Result.
                throw CoreWorkerException;
            }


            // Return new Parameters
            return Result;
        }

        /// <summary>
        /// Fills Result in a fixed order. First come the copied parameters and settings, then
        /// add-in metadata, then the temp folder and document name. Next comes either the export
        /// step (full mode) or merge bookkeeping (basic mode), and last the hybrid, e-invoice,
        /// shape and process data. Later steps read TempPath and DocName, so those must be set
        /// before them.
        /// </summary>
        private static void CollectDataWorker(SavingParameters Configuration, CreationParameters Result, bool onlyBasicData)
        {
            // Populate Parameters based on Create-Parameters
            Result.ResourceManager = Configuration.ResourceManager;
            Result.Modifiers = Configuration.Modifiers;
            Result.IsMaximized = Configuration.IsMaximized;
            Result.Hwnd = Configuration.Hwnd;
            Result.Statistics = Configuration.Statistics;
            Result.PaymentTypeCode = Configuration.PaymentTypeCode;
            Result.PdfUaVersion = Configuration.PdfUaVersion;

            // Fill user settings
            foreach (KeyValuePair<AlvavexProperty, string> Setting in Configuration.Settings)
            {
                // User settings are copied into Result.Settings first, and the metadata,
                // collector, hybrid and shape entries below are added on top of them.
                Result.Settings.Add(Setting.Key, Setting.Value);
            }

            // Get Metadata from addins
            var title    = Configuration.AddIn.GetTitle();
            var author   = Configuration.AddIn.GetAuthor();
            var subject  = Configuration.AddIn.GetSubject();
            var keywords = Configuration.AddIn.GetKeywords();

            // Set Metadata information only if not empty
            if (!string.IsNullOrWhiteSpace(title))    Result.Settings.Add(AlvavexProperty.AddinTitle, title);
            // Like the title, each of these entries is added only when the add-in returns
            // non-whitespace text; a subject of "  " or null leaves AddinSubject absent.
            if (!string.IsNullOrWhiteSpace(author))   Result.Settings.Add(AlvavexProperty.AddinAuthor, author);
            if (!string.IsNullOrWhiteSpace(subject))  Result.Settings.Add(AlvavexProperty.AddinSubject, subject);
            if (!string.IsNullOrWhiteSpace(keywords)) Result.Settings.Add(AlvavexProperty.AddinKeywords, keywords);


            // Add TempPath, to reduce prompts
            Result.TempPath = Ribbon.GetAddinTempFolder();
            // Directory.CreateDirectory does nothing when the folder already exists. Creating it
            // here gives every export below, all of which write into TempPath, a target folder.
            Directory.CreateDirectory(Result.TempPath);

            // Add Document Name & Dir
            string fileName = Configuration.AddIn.GetName(Configuration.MergeMode && Configuration.Documents.Count > 0 ? Configuration.Documents.First().Item1 : "");
            // For merges with at least one document, GetName receives the first document's name;
            // otherwise it gets an empty string. Example: "C:\Docs\Report.txt" gives DocName
            // "Report" and, because it is rooted, DstDirectory "C:\Docs". A bare "Report" sets
            // only DocName and leaves DstDirectory as it was.
            Result.DocName = Path.GetFileNameWithoutExtension(fileName);
            if (Path.IsPathRooted(fileName))
            {
                Result.DstDirectory = Path.GetDirectoryName(fileName);
            }

            // ---------------------
            // Addin-dependent stuff
            // ---------------------
            // Only if needed
            if (!onlyBasicData)
            {
                // Set Input file
                var FFHandler = Configuration.AddIn as IFormFieldsHandler;
                // Only the first matching interface is used. An add-in that is a form-fields
                // handler never reaches the layout or presentation checks, and an add-in matching
                // none of them gets only the generic export below.
                if (FFHandler != null)
                {
                    CollectWordData(FFHandler, Configuration, Result);
                }
                else
                {
                    var ExcelLayoutHandler = Configuration.AddIn as IExcelLayout;
                    if (ExcelLayoutHandler != null)
                    {
                        CollectExcelData(ExcelLayoutHandler, Configuration, Result);
                    }
                    else
                    {
                        var PowerPoint = Configuration.AddIn as IPowerPointAddIn;
                        if (PowerPoint != null)
                        {
                            CollectPowerPointData(PowerPoint, Configuration, Result);
                        }
                    }
                }

                // Falls back to the add-in's generic GetPDF when no collector set an export path.
                // This covers the presentation collector, and the form-fields collector when the
                // FormFields modifier is absent. CollectExcelData always sets ExportedDocument, so
                // this call is skipped for it.
                if (string.IsNullOrEmpty(Result.ExportedDocument))
                {
                    Result.ExportedDocument = Configuration.AddIn.GetPDF(Result.TempPath, Configuration.MergeMode ? Configuration.Documents.First().Item1 : "");
                }

                // Is it merging?
                Result.MergeCollect = Configuration.MergeMode;
            }
            else
            {
                // If Merging, revert sheet selection
                if (Configuration.MergeMode)
                {
                    // In basic mode for merges, the first document's sheet selection is reverted
                    // when the add-in is an IExcelAddIn. ExportedDocument is only pointed at
                    // TempPath\DocName.pdf; no export happens in this method.
                    var ExcelAddIn = Configuration.AddIn as IExcelAddIn;
                    if (ExcelAddIn != null)
                    {
                        ExcelAddIn.RevertSheetSelection(Configuration.Documents.First().Item1);
                    }

                    // Set Exported File
                    Result.ExportedDocument = Path.Combine(Result.TempPath, Result.DocName + ".pdf");
                }
            }

            // Check Hybrid
            if (Configuration.Modifiers.HasFlag(Modifier.HybridPDF))
            {
                // Extract Hybrid Source
                Result.HybridSource = Configuration.AddIn.GetHybridSource(Result.TempPath);

                // Add Hybrid Setting
                Result.Settings.Add(AlvavexProperty.HybridResourceSharingEnabled, Configuration.AddIn.BrewerSettings.HybridShareResources ? "true" : "false");
            }

            //Check E-Invoice
            if (Configuration.Modifiers.HasFlag(Modifier.EInvoice))
            {
                // The as cast yields null when the add-in does not implement IEInvoiceAddIn, so
                // InvoiceAddIn can be null even when the EInvoice modifier is set.
                Result.InvoiceAddIn = Configuration.AddIn as IEInvoiceAddIn;
            }

            // Check Drawings
            string shapes = Configuration.AddIn.GetShapes();
            // Shapes are collected in both modes and stored only when the add-in returns
            // non-whitespace text.
            if (!string.IsNullOrWhiteSpace(shapes))
            {
                Result.Settings.Add(AlvavexProperty.DrawShape, shapes);
            }

            // Gets the parent process ID
            Ribbon.GetWindowThreadProcessId((int)Configuration.Hwnd, out int procId);
            // The process ID reported for the window in Configuration.Hwnd is stored as decimal
            // text; for example 4120 becomes "4120".
            Result.ParentProcessID = procId.ToString();
        }

        /// <summary>
        /// Does nothing unless the FormFields modifier is set. Both branches export the form fields
        /// after the document export. The resulting pair drives two optional settings, Item1 for
        /// FormEditor and Item2 for FormEditorRedact, and each is added only when its collection is
        /// non-empty.
        /// </summary>
        private static void CollectWordData(IFormFieldsHandler FFHandler, SavingParameters Configuration, CreationParameters Result)
        {
            // Add FormFields, if required
            if (Configuration.Modifiers.HasFlag(Modifier.FormFields))
            {
                // Check if the Word document is reloaded from RTF instead of DOCX
                Tuple<JSONObject, JSONArray> FormEditorSettings;
                // With legacy controls, the format settings are saved before the RTF export.
                // ExportedDocument is only set to the expected TempPath\DocName.pdf path and is
                // not produced here. The HadFormFieldsHandler statistic records that this branch
                // was taken.
                if (FFHandler.ContainsLegacyControls())
                {
                    SettingsWriter.SaveAlvavexFormatSettings(Configuration.AddIn.BrewerSettings);
                    Result.ExportedRTFDocument = FFHandler.GetRtf(Result.TempPath);
                    Result.ExportedDocument = Path.Combine(Result.TempPath, Result.DocName + ".pdf");
                    FormEditorSettings = FFHandler.ExportFormFields(Configuration.AddIn.BrewerSettings.CheckBoxStyle, Result.TempPath);
                    Result.Statistics.Add("HadFormFieldsHandler", 1);  // Tell BrewerWrapper that a FormFieldsHandler document had been detected
                }
                else
                {
                    // Without legacy controls, the PDF is exported directly through GetPDF with no
                    // merge document name.
                    Result.ExportedDocument = Configuration.AddIn.GetPDF(Result.TempPath, "");
                    FormEditorSettings = FFHandler.ExportFormFields(Configuration.AddIn.BrewerSettings.CheckBoxStyle, Result.TempPath);
                }

                // Set FormEditor
                if (FormEditorSettings.Item1.Count > 0)
                {
                    Result.Settings.Add(AlvavexProperty.FormEditor, FormEditorSettings.Item1.ToString());
                }

                // Set FormEditorRedact
                if (FormEditorSettings.Item2.Count > 0)
                {
                    Result.Settings.Add(AlvavexProperty.FormEditorRedact, FormEditorSettings.Item2.ToString());
                }
            }
        }

        /// <summary>
        /// Exports the workbook through GetPDF into ExportedExcelDocument, while ExportedDocument
        /// names the expected TempPath\DocName.pdf output. Intermediate settings are added only
        /// when the FormulasInfo JSON passes the check below. Otherwise only an info line is
        /// logged, and both paths stay set.
        /// </summary>
        private static void CollectExcelData(IExcelLayout ExcelLayoutHandler, SavingParameters Configuration, CreationParameters Result)
        {
            // Set Exported File
            Result.ExportedExcelDocument = Configuration.AddIn.GetPDF(Result.TempPath, Configuration.MergeMode ? Configuration.Documents.First().Item1 : "");
            Result.ExportedDocument = Path.Combine(Result.TempPath, Result.DocName + ".pdf");


            // Collect JSON Info
            JSONObject ExcelInfo = ExcelLayoutHandler.FormulasInfo();


            // Check Counts and Parameters
            if (ExcelInfo.Count == 3 &&
                ExcelInfo["margins-LTRB"] != null && ExcelInfo["margins-LTRB"].IsArray &&
                ExcelInfo["margins-LTRB"].AsArray.Count == 4 &&
                ExcelInfo["formulas"] != null && ExcelInfo["formulas"].IsArray &&
                ExcelInfo["formulas"].AsArray.Count > 0)
            {
                // Set Settings
                string margins = string.Format("{0}:{1}:{2}:{3}", ExcelInfo["margins-LTRB"][0],
                                                                  ExcelInfo["margins-LTRB"][1],
                                                                  ExcelInfo["margins-LTRB"][2],
                                                                  ExcelInfo["margins-LTRB"][3]);
                // The JSON must have exactly three keys, a margins-LTRB array of four items and a
                // non-empty formulas array. The margins are joined with colons in array order, so
                // entries 10, 20, 10, 20 give "10:20:10:20".
                Result.ExcelIntermediateSettings.Add(AlvavexProperty.PageMargins, margins);
                // Formulas are stored as JSON text with every match of Ribbon.JSON_NEWLINE_REGEX
                // removed.
                Result.ExcelIntermediateSettings.Add(AlvavexProperty.Formulas, Regex.Replace(ExcelInfo["formulas"].ToString(), Ribbon.JSON_NEWLINE_REGEX, ""));

                // Export DoXiView JSON file + Intermediate Settings
                if (ExcelInfo["formulas-doxiview"]["cells"] != null &&
                    ExcelInfo["formulas-doxiview"]["cells"].AsArray.Count > 0)
                {
                    // This file is written only when its cells array is non-empty.
                    // File.WriteAllText overwrites any earlier file with this fixed name in
                    // TempPath, and the setting carries the file path rather than its content.
                    string fileDox = Path.Combine(Result.TempPath, "brewer_formulas.json");
                    File.WriteAllText(fileDox, Regex.Replace(ExcelInfo["formulas-doxiview"].ToString(), Ribbon.JSON_NEWLINE_REGEX, ""));
                    Result.ExcelIntermediateSettings.Add(AlvavexProperty.FormulasDoXiview, fileDox);
                }


                // Page Content Combine
                if (ExcelLayoutHandler.NeedsToCombineContent())
                {
                    Result.Statistics.Add("ExcelCombine", 1);
                    Result.ExcelIntermediateSettings.Add(AlvavexProperty.PageContentCombine,
                                                         ExcelLayoutHandler.PageContentCombineProperty());
                }

                // Text Extraction - This is always set
                Result.ExcelIntermediateSettings.Add(AlvavexProperty.TextExtraction, ExcelLayoutHandler.GetTextExtractionRegions());


                // Add Comments
                if (ExcelLayoutHandler.ContainsComments())
                {
                    // If Threaded Comments, count them in the statistics
                    if (ExcelLayoutHandler.ContainsThreadedComments())
                    {
                        // Only threaded comments are counted in Statistics, but every comment is
                        // exported.
                        Result.Statistics.Add("ExcelComments", 1);
                    }

                    // Export XFDF
                    string fileXFDF = Path.Combine(Result.TempPath, "brewer_comments.xfdf");
                    // Comments go to a fixed-name XFDF file in TempPath; the settings carry its
                    // path and set the anchor flag to "true".
                    string xfdf = ExcelLayoutHandler.CommentsInfo();
                    File.WriteAllText(fileXFDF, xfdf);
                    Result.ExcelIntermediateSettings.Add(AlvavexProperty.XfdfImport, fileXFDF);
                    Result.ExcelIntermediateSettings.Add(AlvavexProperty.XfdfImportAnchor, "true");
                }
            }
            else
            {
                // Log Info
                QuickLogger.LogInfo("No formulas");
            }
        }

        /// <summary>
        /// Adds presentation settings. Rich media is added only when enabled and non-empty, and the
        /// two open-mode entries only in presentation mode. Transitions and the starting page are
        /// added on every call.
        /// </summary>
        private static void CollectPowerPointData(IPowerPointAddIn PowerPointAddIn, SavingParameters Configuration, CreationParameters Result)
        {
            // EmbeddedVideos
            if (Configuration.UseEmbeddedVideos)
            {
                var RichMedia = PowerPointAddIn.GetRichMedia(Result.TempPath);
                if (!string.IsNullOrEmpty(RichMedia))
                {
                    Result.Settings.Add(AlvavexProperty.AnnotationAdd, RichMedia);
                }
            }

            // Presentation Mode
            if (Configuration.UsePresentationMode)
            {
                // Open in Non-Fullscreen
                Result.Settings.Add(AlvavexProperty.OpenMode, "OpenMode_Nonfullscreen");
                Result.Settings.Add(AlvavexProperty.NonFullScreenPageMode, "NonFullScreenPageMode_FullScreen");
            }

            // Add PowerPoint shapes to generate transitions
            Result.Settings.Add(AlvavexProperty.Transitions, PowerPointAddIn.GetTransitions());

            // Add PowerPoint Starting Slide
            Result.Settings.Add(AlvavexProperty.OpenPageIndex, PowerPointAddIn.GetStartingPage());
        }
    }
}
