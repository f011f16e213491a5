/*
 * Produces the settings for one PDF conversion. Export hands a BackgroundWorker to a modal
 * ProgressDialog, and the worker runs BuildXmlPayload to fill a new ExportResult from the
 * ExportOptions and the brewer add-in. BuildXmlPayload copies caller settings, adds document info,
 * creates the temp folder and derives the file name, then applies at most one add-in-specific step
 * chosen by interface type before adding hybrid, e-invoice, shape and process-id data. The
 * completion handler stores any worker exception, and Export rethrows it on the calling thread
 * once the dialog returns. Properties go in with Dictionary.Add, so any key produced twice in one
 * export throws and fails it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using AddinRibbon.BrewerSettings;
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.Utils;
using App.Strings;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;

namespace AddinRibbon.Native {
  internal static class PdfExporter {
    /// <summary>
    /// Blocks in ShowDialog. A worker error is rethrown afterwards, whereas a cancellation is only
    /// logged and the partly filled result is still returned.
    /// </summary>
    public static ExportResult Export(ExportOptions options, bool isAlternate = false) {
      ExportResult result = new ExportResult();
      Exception failure = null;
      BackgroundWorker brewerWorker = new BackgroundWorker();
      brewerWorker.DoWork += (sender, e) => {
        BuildXmlPayload(options, result, isAlternate);
      };

      // Copies the worker's error into the captured local so Export can rethrow it after
      // ShowDialog returns.
      brewerWorker.RunWorkerCompleted += (sender, e) => {
        if (e.Error != null) {
          QuickLogger.LogError(StringTable.GetString849(), e.Error.Message);
          failure = e.Error;
        } else if (e.Cancelled) {
          QuickLogger.LogError(StringTable.GetString850());
        }
      };

      // Export never calls RunWorkerAsync itself; the worker is handed to the dialog together with
      // the resources and a caption looked up through them.
      ProgressDialog progressDialog =
          new ProgressDialog(options.GetResources(), brewerWorker, options.GetResources().GetString(StringTable.Text329()));
      RibbonUtils.CenterOnOwner(progressDialog, options.GetWindowHandle(), options.GetIsInteractive());
      progressDialog.ShowDialog();

      if (failure != null) {
        throw failure;
      }

      return result;
    }

    /// <summary>
    /// Runs on the worker thread and writes only into result. The order matters because later steps
    /// read the temp folder and file name set earlier.
    /// </summary>
    private static void BuildXmlPayload(ExportOptions options, ExportResult result, bool isAlternate) {
      result.SetResources(options.GetResources());
      result.SetSaveModifiers(options.GetModifiers());
      result.SetIsSaved(options.GetIsInteractive());
      result.SetWindowHandle(options.GetWindowHandle());
      result.SetFormOptions(options.GetFormOptions());
      result.SetSourceName(options.GetSourceName());
      result.SetCopyCount(options.GetCopyCount());
      // Caller-supplied properties go in first, so a caller key equal to one added below, such as
      // AddinAuthor, makes the later Add throw.
      foreach (KeyValuePair<AlvavexProperty, string> pair in options.GetAlvavexProperties()) {
        result.GetAlvavexProperties().Add(pair.Key, pair.Value);
      }

      string title = options.GetBrewerAddIn().GetTitle();
      string author = options.GetBrewerAddIn().GetAuthor();
      string subject = options.GetBrewerAddIn().GetSubject();
      string keywords = options.GetBrewerAddIn().GetKeywords();

      // Each info field is added only when it has non-whitespace text; an author of "   " adds no
      // AddinAuthor entry.
      if (!string.IsNullOrWhiteSpace(title)) {
        result.GetAlvavexProperties().Add(AlvavexProperty.AddinTitle, title);
      }

      if (!string.IsNullOrWhiteSpace(author)) {
        result.GetAlvavexProperties().Add(AlvavexProperty.AddinAuthor, author);
      }

      if (!string.IsNullOrWhiteSpace(subject)) {
        result.GetAlvavexProperties().Add(AlvavexProperty.AddinSubject, subject);
      }

      if (!string.IsNullOrWhiteSpace(keywords)) {
        result.GetAlvavexProperties().Add(AlvavexProperty.AddinKeywords, keywords);
      }

      // Create a new temp directory to put brewer exporter files into
      result.SetTempFolder(Ribbon.GetAddinTempFolder());
      // CreateDirectory does nothing if the folder already exists, so reusing the add-in temp
      // folder is not an error.
      Directory.CreateDirectory(result.GetTempFolder());

      // The add-in names the document from the first input file's Item1, or from the fallback
      // string when there is no input file. For "C:\Docs\Report.xlsx" the file name becomes
      // "Report" and the directory "C:\Docs".
      string documentName = options.GetBrewerAddIn().GetName(options.GetHasInputFile() && options.GetInputFiles().Count > 0
                                                                 ? options.GetInputFiles().First().Item1
                                                                 : StringTable.Text1());
      result.SetFileName(Path.GetFileNameWithoutExtension(documentName));

      // A relative name such as "Report.xlsx" leaves the directory at its default.
      if (Path.IsPathRooted(documentName)) {
        result.SetDirectory(Path.GetDirectoryName(documentName));
      }

      // Only the first matching interface is applied, in the order form fields, metadata,
      // IPowerPointAddIn. An add-in implementing several of them gets just the earliest branch.
      if (!isAlternate) {
        if (options.GetBrewerAddIn() is IFormFieldsHandler formFieldsHandler) {
          ApplyFormFields(formFieldsHandler, options, result);
        } else if (options.GetBrewerAddIn() is IMetadataSource metadataSource) {
          ApplyMetadata(metadataSource, options, result);
        } else if (options.GetBrewerAddIn() is IPowerPointAddIn powerPointAddIn) {
          ApplyPresentationSettings(powerPointAddIn, options, result);
        }

        // The path can still be empty here when no branch matched, when the form-fields branch did
        // nothing because FormFields is off, or after the IPowerPointAddIn branch, which never
        // sets a path.
        if (string.IsNullOrEmpty(result.GetPdfPath())) {
          result.SetPdfPath(options.GetBrewerAddIn().GetPDF(
              result.GetTempFolder(),
              options.GetHasInputFile() && options.GetInputFiles().Count > 0
                  ? options.GetInputFiles().First().Item1
                  : StringTable.Text1()));
        }

        result.SetHasFormFields(options.GetHasInputFile());
      } else if (options.GetHasInputFile()) {
        if (options.GetBrewerAddIn() is IExcelAddIn sheetBookAddIn) {
          sheetBookAddIn.RevertSheetSelection(options.GetInputFiles().First().Item1);
        }

        result.SetPdfPath(Path.Combine(result.GetTempFolder(), result.GetFileName() + StringTable.Text360()));
      }

      if (options.GetModifiers().HasFlag(Modifier.HybridPDF)) {
        result.SetHybridSource(options.GetBrewerAddIn().GetHybridSource(result.GetTempFolder()));
        // The shared-resources setting picks between two fixed values.
        result.GetAlvavexProperties().Add(AlvavexProperty.HybridResourceSharingEnabled, options.GetBrewerAddIn().BrewerSettings.HybridShareResources
                                                                                    ? StringTable.Text352()
                                                                                    : StringTable.Text356());
      }

      if (options.GetModifiers().HasFlag(Modifier.EInvoice)) {
        // The as-cast leaves this null when the add-in does not implement IEInvoiceAddIn.
        result.SetEInvoiceAddIn(options.GetBrewerAddIn() as IEInvoiceAddIn);
      }

      string shapes = options.GetBrewerAddIn().GetShapes();
      if (!string.IsNullOrWhiteSpace(shapes)) {
        result.GetAlvavexProperties().Add(AlvavexProperty.DrawShape, shapes);
      }

      // The window handle is cast to int for the native call, and the returned id is stored as
      // text.
      Ribbon.GetWindowThreadProcessId((int)options.GetWindowHandle(), out int processId);
      result.SetProcessId(processId.ToString());
    }

    /// <summary>
    /// Does nothing unless the FormFields modifier is set, which leaves the PDF path to
    /// BuildXmlPayload's GetPDF fallback.
    /// </summary>
    private static void ApplyFormFields(IFormFieldsHandler formFieldsHandler, ExportOptions options, ExportResult result) {
      if (options.GetModifiers().HasFlag(Modifier.FormFields)) {
        JSONObject formFields;
        JSONArray redactions;

        // With legacy controls, the brewer settings are saved and the add-in renders RTF into the
        // temp folder instead of a PDF, so the path is derived. A flag entry keyed Text361 is also
        // added to the form options shared with the caller's options.
        if (formFieldsHandler.ContainsLegacyControls()) {
          SettingsWriter.SaveAlvavexFormatSettings(options.GetBrewerAddIn().BrewerSettings);
          result.SetRtfContent(formFieldsHandler.GetRtf(result.GetTempFolder()));
          result.SetPdfPath(Path.Combine(result.GetTempFolder(), result.GetFileName() + StringTable.Text360()));
          (formFields, redactions) = formFieldsHandler.ExportFormFields(
              options.GetBrewerAddIn().BrewerSettings.CheckBoxStyle,
              result.GetTempFolder());
          result.GetFormOptions().Add(StringTable.Text361(), 1);
        } else {
          result.SetPdfPath(options.GetBrewerAddIn().GetPDF(
              result.GetTempFolder(),
              StringTable.Text1()));
          (formFields, redactions) = formFieldsHandler.ExportFormFields(
              options.GetBrewerAddIn().BrewerSettings.CheckBoxStyle,
              result.GetTempFolder());
        }

        // Fields and redactions are serialized into properties only when non-empty.
        if (formFields.Count > 0) {
          result.GetAlvavexProperties().Add(AlvavexProperty.FormEditor, formFields.ToString());
        }

        if (redactions.Count > 0) {
          result.GetAlvavexProperties().Add(AlvavexProperty.FormEditorRedact, redactions.ToString());
        }
      }
    }

    /// <summary>
    /// Stores GetPDF's return in ExtraText rather than as the path, and derives the path from the
    /// temp folder and file name.
    /// </summary>
    private static void ApplyMetadata(IMetadataSource metadataSource, ExportOptions options, ExportResult result) {
      result.SetExtraText(options.GetBrewerAddIn().GetPDF(
          result.GetTempFolder(),
          options.GetHasInputFile() && options.GetInputFiles().Count > 0
              ? options.GetInputFiles().First().Item1
              : StringTable.Text1()));
      result.SetPdfPath(Path.Combine(result.GetTempFolder(), result.GetFileName() + StringTable.Text360()));
      JSONObject meta = metadataSource.GetMetadata();
      // Proceeds only when the metadata has exactly three entries, an array of exactly four under
      // the first key and a non-empty array under the second. Otherwise only an info line is
      // logged and no document property is set.
      if (meta.Count == 3 && meta[StringTable.Text362()] != null && meta[StringTable.Text362()].IsArray && meta[StringTable.Text362()].AsArray.Count == 4
          && meta[StringTable.Text363()] != null && meta[StringTable.Text363()].IsArray && meta[StringTable.Text363()].AsArray.Count > 0) {
        // The four array values go into the format string in index order 0 to 3.
        string pageMargins = string.Format(StringTable.Text364(),
                                           meta[StringTable.Text362()][0],
                                           meta[StringTable.Text362()][1],
                                           meta[StringTable.Text362()][2],
                                           meta[StringTable.Text362()][3]);
        result.GetDocumentProperties().Add(AlvavexProperty.PageMargins, pageMargins);
        // Every match of the Text347 pattern is removed from the serialized JSON before it is
        // stored.
        result.GetDocumentProperties().Add(AlvavexProperty.Formulas,
                                           Regex.Replace(meta[StringTable.Text363()].ToString(),
                                                         StringTable.Text347(), StringTable.Text1()));
        if (meta[StringTable.Text365()][StringTable.Text366()] != null
            && meta[StringTable.Text365()][StringTable.Text366()].AsArray.Count > 0) {
          // The sidecar file is written only when the nested array under Text365 and Text366 is
          // non-empty, and its path is passed on as a property.
          string sidecarFormulasPath = Path.Combine(result.GetTempFolder(), StringTable.Text367());
          File.WriteAllText(sidecarFormulasPath,
                            Regex.Replace(
                                meta[StringTable.Text365()].ToString(),
                                StringTable.Text347(), StringTable.Text1()));
          result.GetDocumentProperties().Add(AlvavexProperty.FormulasDoXiview, sidecarFormulasPath);
        }

        // An enabled source adds a form flag and its label; the identifier below is added either
        // way.
        if (metadataSource.IsEnabled()) {
          result.GetFormOptions().Add(StringTable.Text368(), 1);
          result.GetDocumentProperties().Add(AlvavexProperty.PageContentCombine, metadataSource.GetLabel());
        }

        result.GetDocumentProperties().Add(AlvavexProperty.TextExtraction, metadataSource.GetIdentifier());

        // The lock flag is checked only for a visible source. The description is written to a file
        // in the temp folder, and that file's path and a fixed anchor become properties.
        if (metadataSource.IsVisible()) {
          if (metadataSource.IsLocked()) {
            result.GetFormOptions().Add(StringTable.Text369(), 1);
          }
          string xfdfOutputString = metadataSource.GetDescription();
          string xfdfOutputPath = Path.Combine(result.GetTempFolder(), StringTable.Text370());
          File.WriteAllText(xfdfOutputPath, xfdfOutputString);
          result.GetDocumentProperties().Add(AlvavexProperty.XfdfImport, xfdfOutputPath);
          result.GetDocumentProperties().Add(AlvavexProperty.XfdfImportAnchor, StringTable.Text371());
        }
      } else {
        QuickLogger.LogInfo(StringTable.Text372());
      }
    }

    /// <summary>
    /// Never sets the PDF path, so BuildXmlPayload falls back to GetPDF afterwards. Transitions and
    /// the starting page are added on every call, while rich media is added only when enabled and
    /// non-empty.
    /// </summary>
    private static void ApplyPresentationSettings(IPowerPointAddIn powerPointAddIn, ExportOptions options, ExportResult result) {
      if (options.GetHasRichMedia()) {
        string richMedia = powerPointAddIn.GetRichMedia(result.GetTempFolder());
        if (!string.IsNullOrEmpty(richMedia)) {
          result.GetAlvavexProperties().Add(AlvavexProperty.AnnotationAdd, richMedia);
        }
      }

      if (options.GetUsesOpenMode()) {
        result.GetAlvavexProperties().Add(AlvavexProperty.OpenMode, StringTable.Text373());
        result.GetAlvavexProperties().Add(AlvavexProperty.NonFullScreenPageMode, StringTable.Text374());
      }

      result.GetAlvavexProperties().Add(AlvavexProperty.Transitions, powerPointAddIn.GetTransitions());
      result.GetAlvavexProperties().Add(AlvavexProperty.OpenPageIndex, powerPointAddIn.GetStartingPage());
    }
  }
}
