/*
 * Drives PDF export through the Alvavex PDF-Brewer API job wrapper. RunExport works through the
 * option's input files one at a time and asks PdfExporter for an ExportResult for each one. Each
 * result goes to ExportEInvoice when an e-invoice add-in is attached, and to CreatePdf otherwise.
 * Both routes build an AlvavexPdfbrewerApiJob inside the DoWork handler of a
 * DialogBackgroundWorker and show a modal ProgressDialog while it runs. If the result carries
 * source or extra-text inputs, they first run PrintSourceInBrewerMode and ExtractText as
 * intermediate jobs. Every job sets the decrypted license properties first and calls start before
 * print.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Interop;
using System.Text.RegularExpressions;

using SimpleJSON;

using Alvavex.Wrappers.BrewerApi;

using App.Strings;

using AddinRibbon;
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Saving;
using AddinRibbon.Utils;

namespace AddinRibbon.Native
{
	/// <summary>
	///     Factory class which provides functions to start the PDF-Brewer API.
	/// </summary>
	internal static class InvoiceExporter
	{

		/// <summary>
		/// Consumes options.GetInputFiles() from the front, one export per entry, until the list is
		/// empty or an e-invoice export fails. When input files are present and the EInvoice
		/// modifier is off, it then runs one more combined export that receives every per-file PDF
		/// path as its messages.
		/// </summary>
		public static void RunExport(ExportOptions options)
		{
			// Filled only when options report an input file; it becomes the message list of the
			// final combined export.
			List<string> pdfPaths = new List<string>();

			// get profile name of (likely) first document that has Invoice-Mode enabled
			Tuple<string, bool> firstFlagged = null;
			if (options.GetHasInputFile()) {
				try {
					// Picks the first tuple whose flag is true; First also throws when no tuple is
					// flagged, so in that case firstFlagged stays null.
					firstFlagged = (from file in options.GetInputFiles() where file.Item2 select file).First();
				}
				catch {
					// Ignore, because GetInputFiles() above could be empty and would throw System.InvalidOperationException
				}
			}

			// GetInputFiles() is called on each pass, so the loop stops once the removal at the
			// end of the body has emptied the same list.
			while (options.GetInputFiles().Count > 0) {
				// Passing false asks for a per-file export; the combined export below passes
				// GetHasInputFile() instead.
				var result = PdfExporter.Export(options, false);

				if (result.GetEInvoiceAddIn() != null)
				{
					// The retrigger delegate restarts the whole export with the same options
					// object. It is handed to the add-in together with reported invoice errors, so
					// the user can start again after correcting them.
					if (!ExportEInvoice(result, delegate {
						RunExport(options);
					}))
					{
						// Breaking skips the removal below, so the failed file stays first in the
						// list and a retrigger starts again from it.
						break;
					}
				}
				else
				{
					CreatePdf(result);
				}

				// Only collected paths feed the combined export; without an input file nothing is
				// gathered.
				if (options.GetHasInputFile()) {
					pdfPaths.Add(result.GetPdfPath());
				}

				// Always removes the head entry, matching the one that PdfExporter.Export just
				// processed.
				options.GetInputFiles().Remove(options.GetInputFiles().First());
			}

			// The EInvoice modifier suppresses the combined step, so e-invoice runs produce only
			// their per-file outputs.
			if (options.GetHasInputFile() && !options.GetModifiers().HasFlag(Modifier.EInvoice)) {
				// re-add first (likely) Invoice-Mode document
				options.GetInputFiles().Add(firstFlagged);

				// GetHasInputFile() is true here because the condition above checked it, so this
				// export is requested in combined mode.
				var combined = PdfExporter.Export(options, options.GetHasInputFile());
				// Handing the collected paths over as messages is what makes CreatePdf call
				// RenameAttachments for this result.
				combined.SetMessages(pdfPaths);
				CreatePdf(combined);
			}
		}

		/// <summary>
		///     Method which constructs the arguments for the PDF-Brewer API.
		/// </summary>
		/// <param name="retrigger">Action handed to the e-invoice add-in together with reported invoice errors.</param>
		/// <returns>True if the output file was created without invoice errors, false otherwise.</returns>
		private static bool ExportEInvoice(ExportResult result, Action retrigger)
		{
			// Written by the worker's DoWork handler and read both by the progress dialog's result
			// delegate and by the final return; it only becomes true when the job reports no
			// invoice errors and the output file exists.
			var succeeded = false;

			// The add-in pane is initialised before the worker is built, so ReportEInvoiceErrors
			// and StopEInvoiceWorkflow below act on an initialised pane.
			result.GetEInvoiceAddIn().InitPane();

			var worker = new DialogBackgroundWorker();
			worker.DoWork += delegate(Object sender, DoWorkEventArgs args) {
				if (!String.IsNullOrEmpty(result.GetRtfContent()))
				{
					PrintSourceInBrewerMode(result);
				}

				if (!String.IsNullOrEmpty(result.GetExtraText()))
				{
					ExtractText(result);
				}

				var jobSucceeded = false;
				var invoiceErrors = (string)null;
				var outputFile = (string)null;
				using (var job = new AlvavexPdfbrewerApiJob(0))
				{
					// Both license values are decrypted from string constants on each job; the
					// same two calls open every job in this class.
					job.setProperty(AlvavexProperty.LicenseCompany, LicenseCipher.Decrypt(StringConstants.FirstValue));
					job.setProperty(AlvavexProperty.LicenseKey, LicenseCipher.Decrypt(StringConstants.SecondValue));

					job.setProperty(AlvavexProperty.InputFilename, result.GetPdfPath());
					job.setProperty(StringTable.GetString833(), AddinRibbon.Utils.Version.GetApplicationString(result.GetProcessId()));
					job.setProperty(StringTable.GetString834(), result.GetFileName());
					job.setProperty(AlvavexProperty.ParentProcessID, result.GetProcessId());
					// For a saved document, the progress dialog's own window handle is passed as
					// the parent; otherwise the document window's handle is used.
					if (result.GetIsSaved())
					{
						job.setProperty(StringTable.GetString835(), worker.DialogHwnd.ToString());
					}
					else
					{
						job.setProperty(StringTable.GetString835(), result.GetWindowHandle().ToString());
					}

					job.setProperty(AlvavexProperty.ReportProgress, StringTable.Text352());
					job.setProperty(AlvavexProperty.FontsEmbedded, StringTable.Text352());
					job.setProperty(AlvavexProperty.PdfVersion, StringTable.GetString836());
					job.setProperty(AlvavexProperty.UseTiff, StringTable.Text356());
					job.setProperty(AlvavexProperty.UseMarkup, StringTable.Text352());
					job.setProperty(AlvavexProperty.AddinMarkup, StringTable.Text352());
					job.setProperty(AlvavexProperty.ShowInvoiceErrorsUI, StringTable.Text356());
					job.setProperty(AlvavexProperty.FromOfficeAddin, StringTable.Text352());

					if (!String.IsNullOrWhiteSpace(result.GetHybridSource())) {
						job.setProperty(AlvavexProperty.HybridPdfSourceFilename, result.GetHybridSource());
						job.setProperty(AlvavexProperty.HybridOutputEnabled, StringTable.Text352());
					}

					if (!String.IsNullOrWhiteSpace(result.GetDirectory()))
					{
						job.setProperty(AlvavexProperty.DestinationDirectory, result.GetDirectory());
						job.setProperty(AlvavexProperty.LastDirectory, result.GetDirectory());
						job.setProperty(StringTable.GetString837(), StringTable.Text352());
					}

					// Bitwise test, so PDFUA is detected even when other save modifiers are
					// combined with it.
					if ((result.GetSaveModifiers() & Modifier.PDFUA) == Modifier.PDFUA)
					{
						job.setProperty(AlvavexProperty.PdfUaOutput, StringTable.Text352());
						job.setProperty(StringTable.Text464(), result.GetCopyCount().ToString());
					}

					// Caller-supplied properties are applied after the fixed settings above and
					// before the format-specific ones below.
					foreach(var kvp in result.GetAlvavexProperties()) {
						job.setProperty(kvp.Key, kvp.Value);
					}

					// Each format sets the invoice type plus its level or version property, and
					// most also pass GetSourceName() as the payment type code. FacturXComfort and
					// FatturaPA set no payment code, and formats not listed set no invoice
					// properties at all.
					switch (result.GetEInvoiceAddIn().GetCurrentEInvoiceFormat()) {
						case EInvoiceFormat.ZUGFeRD10Basic:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text356());
							job.setProperty(AlvavexProperty.Zugferd1ConformanceLevel, StringTable.Text356());
							break;

						case EInvoiceFormat.ZUGFeRD10Comfort:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text356());
							job.setProperty(AlvavexProperty.Zugferd1ConformanceLevel, StringTable.Text352());
							break;

						case EInvoiceFormat.ZUGFeRD23Basic:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text352());
							job.setProperty(AlvavexProperty.Zugferd2ConformanceLevel, StringTable.Text356());
							job.setProperty(AlvavexProperty.Zugferd2PaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.ZUGFeRD23Comfort:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text352());
							job.setProperty(AlvavexProperty.Zugferd2ConformanceLevel, StringTable.Text352());
							job.setProperty(AlvavexProperty.Zugferd2PaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.ZUGFeRD23Extended:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text352());
							job.setProperty(AlvavexProperty.Zugferd2ConformanceLevel, StringTable.Text354());
							job.setProperty(AlvavexProperty.Zugferd2PaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.XRechnung200:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text354());
							job.setProperty(AlvavexProperty.XRechnungVersion, StringTable.Text352());
							job.setProperty(AlvavexProperty.XRechnungPaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.XRechnung220:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text354());
							job.setProperty(AlvavexProperty.XRechnungVersion, StringTable.Text282());
							job.setProperty(AlvavexProperty.XRechnungPaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.XRechnung231:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text354());
							job.setProperty(AlvavexProperty.XRechnungVersion, StringTable.GetString838());
							job.setProperty(AlvavexProperty.XRechnungPaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.XRechnung302:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text354());
							job.setProperty(AlvavexProperty.XRechnungVersion, StringTable.GetString839());
							job.setProperty(AlvavexProperty.XRechnungPaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.FacturXBasic:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.GetString838());
							job.setProperty(AlvavexProperty.FacturXConformanceLevel, StringTable.Text356());
							job.setProperty(AlvavexProperty.FacturXPaymentTypeCode, result.GetSourceName());
							break;

						case EInvoiceFormat.FacturXComfort:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.GetString838());
							job.setProperty(AlvavexProperty.FacturXConformanceLevel, StringTable.Text352());
							break;

						case EInvoiceFormat.FatturaPA:
							job.setProperty(AlvavexProperty.InvoiceType, StringTable.Text282());
							break;

							// other formats: no advanced settings
					}

					// start must come before print, as in every job in this class.
					job.start();
					job.print();

					// Only the error code 1000 counts as failure; any other value from getError()
					// lets the invoice errors and output name be read.
					jobSucceeded = job.getError() != 1000;
					if (jobSucceeded)
					{
						// Both properties are read while the job is still inside the using block,
						// before it is disposed.
						invoiceErrors = job.getProperty(AlvavexProperty.InvoiceErrors);
						outputFile = job.getProperty(AlvavexProperty.OutputFilename);
					}
				}

				// evaluate job result: either notify error(s) or disable invoice processing in panel
				if (jobSucceeded)
				{
					try
					{
						// An empty or whitespace error string means the invoice passed. The
						// workflow is stopped even if the output file turns out to be missing, in
						// which case succeeded stays false.
						if (String.IsNullOrWhiteSpace(invoiceErrors))
						{
							if (File.Exists(outputFile)) {
								succeeded = true;
							}
							result.GetEInvoiceAddIn().StopEInvoiceWorkflow();
						}
						else
						{
							// The error text must be a JSON array. Any other JSON value triggers
							// the throw below, and that exception, like one from Parse itself, is
							// caught and logged instead of escaping the worker.
							var json = JSONNode.Parse(invoiceErrors);
							if (json.IsArray)
							{
								// On this path succeeded stays false, so RunExport breaks out of
								// its loop and the add-in holds the retrigger delegate for a later
								// restart.
								result.GetEInvoiceAddIn().ReportEInvoiceErrors(retrigger, json.AsArray.ToString());
							} else {
								throw new Exception(StringTable.GetString840() + invoiceErrors);
							}
						}
					}
					catch (Exception exc)
					{
						QuickLogger.LogError(String.Format(StringTable.GetString841(), exc));
					}
				}
				else
				{
					QuickLogger.LogError(StringTable.GetString842());
				}
			};

			// The delegate lets the dialog read the captured succeeded flag when it needs the
			// outcome.
			var progress = new ProgressDialog(result.GetResources(), worker, result.GetResources().GetString(StringTable.Text344()), delegate { return succeeded; }, result.GetResources().GetString(StringTable.Text345()), null, false);
			RibbonUtils.CenterOnOwner(progress, result.GetWindowHandle(), result.GetIsSaved());
			// ShowDialog blocks until the dialog closes, so the return below sees the value set by
			// the worker.
			progress.ShowDialog();

			return succeeded;
		}

		/// <summary>
		///     Method which creates the PDF file using the PDF-Brewer API.
		/// </summary>
		private static void CreatePdf(ExportResult result)
		{
			// Unlike ExportEInvoice, this reports no outcome: every early return inside DoWork
			// simply skips the PDF job.
			var worker = new DialogBackgroundWorker();
			worker.DoWork += delegate(Object sender, DoWorkEventArgs args) {
				if (!String.IsNullOrEmpty(result.GetRtfContent()))
				{
					PrintSourceInBrewerMode(result);
				}

				if (!String.IsNullOrEmpty(result.GetExtraText()))
				{
					bool hasText;
					ExtractText(result, out hasText);
					// When extracted text is found, the user must confirm; any answer other than
					// Button2 cancels the export.
					if (hasText)
					{
						CustomMessageBox question = null;
						// The message box is created and shown through the worker's dispatcher
						// with a synchronous Invoke, so question is assigned before it is checked
						// below. If Dispatcher is null, question stays null and the export is
						// cancelled.
						worker.Dispatcher?.Invoke(new Action(delegate {
							question = new CustomMessageBox(result.GetResources().GetString(StringTable.GetString845()), result.GetResources().GetString(StringTable.GetString846()), result.GetResources().GetString(StringTable.GetString847()), result.GetResources().GetString(StringTable.GetString848()));
							RibbonUtils.CenterOnOwner(question, result.GetWindowHandle(), result.GetIsSaved());
							question.ShowDialog();
						}));
						if (question?.Result != CustomMessageBox.ResultButton.Button2)
						{
							return;
						}
					}
				}

				// Messages are only set by RunExport's combined export, so renaming happens only
				// for that final result.
				if (result.GetMessages().Count > 0)
				{
					RenameAttachments(result);
				}

				// A result with form fields stops here, after any renaming, and creates no PDF
				// job.
				if (result.GetHasFormFields())
				{
					return;
				}

				// RenameAttachments has run by now, so the path properties below receive the
				// rewritten PDF path.
				using (var job = new AlvavexPdfbrewerApiJob(0))
				{
					job.setProperty(AlvavexProperty.LicenseCompany, LicenseCipher.Decrypt(StringConstants.FirstValue));
					job.setProperty(AlvavexProperty.LicenseKey, LicenseCipher.Decrypt(StringConstants.SecondValue));

					job.setProperty(StringTable.GetString833(), AddinRibbon.Utils.Version.GetApplicationString(result.GetProcessId()));
					job.setProperty(StringTable.GetString834(), result.GetFileName());
					job.setProperty(StringTable.GetString843(), result.GetPdfPath());
					job.setProperty(AlvavexProperty.InputFilename, result.GetPdfPath());
					job.setProperty(AlvavexProperty.ParentProcessID, result.GetProcessId());
					if (result.GetIsSaved())
					{
						job.setProperty(StringTable.GetString835(), worker.DialogHwnd.ToString());
					}
					else
					{
						job.setProperty(StringTable.GetString835(), result.GetWindowHandle().ToString());
					}

					job.setProperty(AlvavexProperty.NonFullScreenPageMode, StringTable.GetString844());
					job.setProperty(AlvavexProperty.FromOfficeAddin, StringTable.Text352());

					// log statistics if provided
					if (result.GetFormOptions() != null && result.GetFormOptions().Count > 0) {
						job.setProperty(AlvavexProperty.Statistics, result.GetFormOptions().ToString());
					}

					if (!String.IsNullOrWhiteSpace(result.GetHybridSource())) {
						job.setProperty(AlvavexProperty.HybridPdfSourceFilename, result.GetHybridSource());
						job.setProperty(AlvavexProperty.HybridOutputEnabled, StringTable.Text352());
					}

					// handle PDF/UA settings
					if ((result.GetSaveModifiers() & Modifier.PDFUA) == Modifier.PDFUA)
					{
						job.setProperty(AlvavexProperty.PdfUaOutput, StringTable.Text352());
						job.setProperty(StringTable.Text464(), result.GetCopyCount().ToString());
					}

					// Here the caller-supplied properties come before the directory settings, the
					// reverse of the order in ExportEInvoice.
					foreach (var kvp in result.GetAlvavexProperties()) {
						job.setProperty(kvp.Key, kvp.Value);
					}

					if (!String.IsNullOrWhiteSpace(result.GetDirectory()))
					{
						job.setProperty(AlvavexProperty.DestinationDirectory, result.GetDirectory());
						job.setProperty(AlvavexProperty.LastDirectory, result.GetDirectory());
						job.setProperty(StringTable.GetString837(), StringTable.Text352());
					}

					job.start();
					job.print();
				}
			};

			// No success delegate is supplied, unlike the e-invoice dialog.
			var progress = new ProgressDialog(result.GetResources(), worker, result.GetResources().GetString(StringTable.Text346()), null, null, null, false);
			RibbonUtils.CenterOnOwner(progress, result.GetWindowHandle(), result.GetIsSaved());
			progress.ShowDialog();
		}

		/// <summary>
		///     Method which rewrites the output file name to prevent deleting it.
		///     Also the auxiliary files are renamed and handed to an external tool.
		/// </summary>
		private static void RenameAttachments(ExportResult result)
		{
			// A single compiled pattern is used for the attachment names and for the output name,
			// so all of them are rewritten the same way.
			Regex pattern = new Regex(StringTable.Text347());

			List<string> renamedFiles = new List<string>();
			foreach (var file in result.GetMessages())
			{
				var fileName = Path.GetFileName(file);
				// If the pattern does not match, Replace returns the name unchanged.
				var newName = pattern.Replace(fileName, StringTable.Text348());
				var newPath = Path.Combine(Path.GetDirectoryName(file), newName);

				renamedFiles.Add(newPath);

				// Each file is moved on disk, while the new path is also collected for the
				// external process's arguments.
				File.Move(file, newPath);
			}

			// The replacement acts on the file name only, not on the directory part.
			var outputName = pattern.Replace(Path.GetFileName(result.GetPdfPath()), StringTable.Text348());
			// Only the stored path string changes here; the output file itself is not moved.
			result.SetPdfPath(Path.Combine(Path.GetDirectoryName(result.GetPdfPath()), outputName));

			// The executable is resolved under the Windows folder. Its arguments are the rewritten
			// PDF path followed by the renamed files, joined with a separator from the string
			// table.
			ProcessStartInfo startInfo = new ProcessStartInfo
			{
				UseShellExecute = false,
				RedirectStandardOutput = true,
				FileName = Environment.GetFolderPath(Environment.SpecialFolder.Windows) + StringTable.Text39(),
				Arguments = StringTable.Text349() + result.GetPdfPath() + StringTable.Text350() + String.Join(StringTable.Text351(), renamedFiles),
			};
			using (var process = Process.Start(startInfo))
			{
				// Standard output is read to the end before WaitForExit, so a full redirected pipe
				// cannot leave the child waiting for a reader.
				process.StandardOutput.ReadToEnd();
				process.WaitForExit();
			}
		}

		/// <summary>
		///     Method which is used to print the source file in Brewer-Mode
		/// </summary>
		private static void PrintSourceInBrewerMode(ExportResult result)
		{
			// Runs synchronously inside the calling worker, before the main job, and writes its
			// output into the temp folder under the result's file name.
			using (var job = new AlvavexPdfbrewerApiJob(0))
			{
				job.setProperty(AlvavexProperty.LicenseCompany, LicenseCipher.Decrypt(StringConstants.FirstValue));
				job.setProperty(AlvavexProperty.LicenseKey, LicenseCipher.Decrypt(StringConstants.SecondValue));

				job.setProperty(AlvavexProperty.BrewerIntermediateStep, StringTable.Text352());
				// The value from GetRtfContent is passed as the input file name; both callers only
				// run this method when that value is non-empty.
				job.setProperty(AlvavexProperty.InputFilename, result.GetRtfContent());
				job.setProperty(AlvavexProperty.UsedProfile, StringTable.Text353());
				job.setProperty(AlvavexProperty.SaveLocation, StringTable.Text354());
				job.setProperty(AlvavexProperty.FileExistsAction, StringTable.Text352());
				job.setProperty(AlvavexProperty.PdfVersion, StringTable.Text355());
				job.setProperty(AlvavexProperty.StartAction, StringTable.Text356());
				job.setProperty(AlvavexProperty.FileQuery, StringTable.Text356());
				job.setProperty(AlvavexProperty.DestinationDirectory, result.GetTempFolder());
				job.setProperty(AlvavexProperty.DestinationFilename, result.GetFileName());
				job.setProperty(AlvavexProperty.ApiSynchronization, StringTable.Text356());
				job.setProperty(AlvavexProperty.ShowFormfields, StringTable.Text352());

				job.start();
				job.print();
			}
		}

		/// <summary>
		///     Method which is used to extract text from the source file using the PDF-Brewer API
		/// </summary>
		private static void ExtractText(ExportResult result)
		{
			// Lets ExportEInvoice run the extraction job while ignoring whether text was found.
			bool hasText;
			ExtractText(result, out hasText);
		}

		/// <summary>
		///     Method which is used to extract text from the source file using the PDF-Brewer API
		/// </summary>
		/// <param name="hasText">Set if the API returned extracted text</param>
		private static void ExtractText(ExportResult result, out bool hasText)
		{
			// Stays false on every path except finding a qualifying entry, including an empty or
			// non-array result.
			hasText = false;

			using (var job = new AlvavexPdfbrewerApiJob(0))
			{
				job.setProperty(AlvavexProperty.LicenseCompany, LicenseCipher.Decrypt(StringConstants.FirstValue));
				job.setProperty(AlvavexProperty.LicenseKey, LicenseCipher.Decrypt(StringConstants.SecondValue));

				job.setProperty(AlvavexProperty.BrewerIntermediateStep, StringTable.Text352());
				job.setProperty(AlvavexProperty.InputFilename, result.GetExtraText());
				job.setProperty(AlvavexProperty.UsedProfile, StringTable.Text353());
				job.setProperty(AlvavexProperty.SaveLocation, StringTable.Text354());
				job.setProperty(AlvavexProperty.FileExistsAction, StringTable.Text352());
				job.setProperty(AlvavexProperty.PdfVersion, StringTable.Text355());
				job.setProperty(AlvavexProperty.StartAction, StringTable.Text356());
				job.setProperty(AlvavexProperty.FileQuery, StringTable.Text356());
				job.setProperty(AlvavexProperty.DestinationDirectory, result.GetTempFolder());
				job.setProperty(AlvavexProperty.DestinationFilename, result.GetFileName());
				job.setProperty(AlvavexProperty.ApiSynchronization, StringTable.Text356());

				// Document properties, not the Alvavex properties used by the main jobs, are added
				// to this intermediate job.
				foreach (var kvp in result.GetDocumentProperties()) {
					job.setProperty(kvp.Key, kvp.Value);
				}

				job.start();
				job.print();

				// The extracted text is only read after print, once the job has run.
				var extracted = job.getProperty(AlvavexProperty.ExtractedText);
				if (!String.IsNullOrEmpty(extracted))
				{
					var json = JSONNode.Parse(extracted);
					// A non-array result is logged as an error and treated as "no text".
					if (!json.IsArray)
					{
						QuickLogger.LogError(StringTable.Text357() + extracted);
						return;
					}

					// Entries of the wrong shape are skipped rather than treated as errors.
					foreach (JSONNode entry in json.AsArray)
					{
						if (!entry.IsObject)
						{
							continue;
						}

						var entryObject = entry.AsObject;

						if (entryObject[StringTable.Text358()] == null || !entryObject[StringTable.Text358()].IsArray)
						{
							continue;
						}

						var items = entryObject[StringTable.Text358()].AsArray;

						// Only the first item of each entry's list is checked; later items are
						// ignored.
						if (items.Count < 1 || !items[0].IsObject)
						{
							continue;
						}

						var firstItem = items[0].AsObject;

						// The first item must hold a string under that key with non-whitespace
						// content. For example, a first item whose value is "   " is skipped,
						// while one holding "abc" counts.
						if (firstItem[StringTable.Text193()] == null || !firstItem[StringTable.Text193()].IsString || String.IsNullOrWhiteSpace(firstItem[StringTable.Text193()].Value))
						{
							continue;
						}

						// The first qualifying entry ends the search: hasText is set and the whole
						// extracted JSON is logged as a warning.
						hasText = true;

						QuickLogger.LogWarning(StringTable.Text359() + extracted);
						return;
					}
				}
			}
		}
	}
}
