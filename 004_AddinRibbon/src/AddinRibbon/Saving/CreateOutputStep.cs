/*
 * Turns queued documents into PDF or e-invoice output through the Brewer API, one document at a
 * time. CreateOutput takes the head of InputParameters.Documents and gets its CreationParameters
 * from CollectDataStep. It sends the document to CreateEInvoice when an e-invoice add-in is set,
 * and to CreatePDF otherwise. Both run their Brewer jobs on a DialogBackgroundWorker behind a
 * modal ProgressDialog, and both first turn a non-empty RTF or Excel export into an intermediate
 * PDF through RTF2PDF or GetIntermediateExcelPDF. In merge mode the exported paths are gathered;
 * after the loop, a last CreatePDF call combines them through an external pdftk process in
 * GetMergedPDF.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using AddinRibbon.Dialogs;
using AddinRibbon.Interfaces;
using AddinRibbon.Utils;
using Alvavex.Wrappers.BrewerApi;
using SimpleJSON;

namespace AddinRibbon.Saving
{
    /// <summary>
    /// Has no fields, so runs share data only through the SavingParameters and CreationParameters
    /// objects passed in.
    /// </summary>
    internal static class CreateOutputStep
    {
        /// <summary>
        /// Consumes InputParameters.Documents from the front. Each pass produces output for the
        /// head entry and then removes it, so after an early stop the list still holds every
        /// document not yet handled. The retry callback calls this same method again with the same
        /// object.
        /// </summary>
        public static void CreateOutput( SavingParameters InputParameters )
        {
            // Paths exported by this call, filled only in merge mode and later handed to the merge
            // pass as ExportedDocumentsToMerge.
            List<string> ExportedDocuments = new List<string>();
            // Stays null when merge mode is off, or when no entry has Item2 set, because First
            // then throws and the empty catch swallows it.
            Tuple<string, bool> EInvoiceDocument = null;

            if ( InputParameters.MergeMode )
            {
                // if there exists an invoice -> save its name, because merges must always be without invoice
                try
                {
                    // Only the first entry whose Item2 is true is kept, so it can be added back
                    // for the merge pass after the loop has removed it from the list.
                    EInvoiceDocument = InputParameters.Documents.Where( d => d.Item2 ).First();
                }
                catch ( Exception ) {}
            }

            // Each pass removes exactly one entry; the only other way out is the break after a
            // failed e-invoice.
            while ( InputParameters.Documents.Count > 0 )
            {
                var SavingParams = CollectDataStep.CollectData( InputParameters, false );

                // A non-null InvoiceAddIn in the collected data sends this document through the
                // e-invoice workflow; otherwise it becomes a plain PDF.
                if ( SavingParams.InvoiceAddIn != null )
                {
                    // restarts the output creation after the reported invoice errors were handled
                    Action retryDocument = () => CreateOutput( InputParameters );

                    // The break comes before the removal below, so the failing document stays at
                    // the head of the list. When the add-in later runs the retry callback,
                    // CreateOutput starts again with that same document.
                    if ( !CreateEInvoice( SavingParams, retryDocument ) )
                    {
                        // abort all progress, we are done
                        break;
                    }
                }
                else
                {
                    // No result is checked, so the document is removed and the loop moves on
                    // whatever the job did.
                    CreatePDF( SavingParams ); // if this fails, it was aborted / no error is reported
                }

                // Collect the output so early we have merge progress & do not depend on all
                if ( InputParameters.MergeMode )
                {
                    // Paths are added in loop order, which is the order in which GetMergedPDF
                    // passes them to pdftk.
                    ExportedDocuments.Add( SavingParams.ExportedDocument );
                }

                // remove this document, so we don't try to handle it again
                InputParameters.Documents.Remove( InputParameters.Documents.First() );
            }

            // if merge mode + no invoice => merge
            if ( InputParameters.MergeMode && !InputParameters.Modifiers.HasFlag( Modifier.EInvoice ) )
            {
                // need to also work the invoice out
                InputParameters.Documents.Add( EInvoiceDocument );

                // Here MergeMode is passed through, unlike the false used for each single document
                // inside the loop.
                var SavingParams = CollectDataStep.CollectData( InputParameters, InputParameters.MergeMode );
                // Assigning the gathered list makes CreatePDF call GetMergedPDF whenever at least
                // one path was exported.
                SavingParams.ExportedDocumentsToMerge = ExportedDocuments;

                // Runs once for the whole merge, after all single outputs have been made.
                CreatePDF( SavingParams ); // if this fails, it was aborted / no error is reported
            }
        }

        /// <summary>
        /// Calls the Brewer to create output and open invoice workflow
        /// </summary>
        /// <returns>If <c>true</c> -> Invoice workflow was finished successfully -> continue create output else abortCreateOutput</returns>
        private static bool CreateEInvoice( CreationParameters Parameters, Action ReattemptCallback )
        {
            // Written on the worker thread, read by the dialog's completion delegate and returned
            // after ShowDialog. It becomes true only when the Brewer reports no invoice errors and
            // the output file exists.
            bool HadSuccess = false;

            Parameters.InvoiceAddIn.InitPane(); // Reset invoice pane as multiple invoices may be exported
            DialogBackgroundWorker Worker = new DialogBackgroundWorker();

            // The whole Brewer sequence runs in this handler on the worker, while this method
            // blocks in ShowDialog below and only then returns HadSuccess.
            Worker.DoWork += ( s, e ) =>
            {
                // An RTF export is first turned into an intermediate PDF in TempPath, before the
                // invoice job runs.
                if ( !string.IsNullOrEmpty( Parameters.ExportedRTFDocument ) )
                {
                    RTF2PDF( Parameters );
                }

                if ( !string.IsNullOrEmpty( Parameters.ExportedExcelDocument ) )
                {
                    // Uses the overload that drops the overflow flag, so Excel overflow is never
                    // shown to the user on the e-invoice path.
                    GetIntermediateExcelPDF( Parameters );
                }

                // These three are filled inside the using block and evaluated after it, once the
                // job has been disposed.
                bool InvoiceSuccess = false;
                string ErrorString = null;
                string DocPath = null;

                using ( AlvavexPdfbrewerApiJob job = new AlvavexPdfbrewerApiJob( 0 ) )
                {
                    job.setProperty( AlvavexProperty.LicenseCompany, "<LICENSE_COMPANY>" );
                    job.setProperty( AlvavexProperty.LicenseKey, "<LICENSE_KEY>" );

                    // The exported document, not the RTF or Excel source, is the input of the
                    // invoice job.
                    job.setProperty( AlvavexProperty.InputFilename, Parameters.ExportedDocument );

                    // Tell the Brewer the name of the invoking program
                    job.setProperty( AlvavexProperty.UsedTrigger, Utils.Version.GetApplicationString( Parameters.ParentProcessID ) );
                    job.setProperty( AlvavexProperty.SourceDocument, Parameters.DocName );

                    job.setProperty( AlvavexProperty.ParentProcessID, Parameters.ParentProcessID );
                    // Progress is tied to the worker's dialog window when the host is maximized,
                    // and to the host window otherwise; IntPtr.ToString writes the handle as a
                    // decimal number.
                    if ( Parameters.IsMaximized )
                    {
                        job.setProperty( AlvavexProperty.HwndProgress, Worker.DialogHwnd.ToString() );
                    }
                    else
                    {
                        job.setProperty( AlvavexProperty.HwndProgress, Parameters.Hwnd.ToString() );
                    }

                    // Job shall report progress only when hwnd is set
                    job.setProperty( AlvavexProperty.ReportProgress, "N" );

                    // Font embedding
                    job.setProperty( AlvavexProperty.FontsEmbedded, "N" );

                    job.setProperty( AlvavexProperty.PdfVersion, "16" );

                    job.setProperty( AlvavexProperty.UseTiff, "Y" );
                    job.setProperty( AlvavexProperty.UseMarkup, "N" );
                    job.setProperty( AlvavexProperty.AddinMarkup, "N" );
                    job.setProperty( AlvavexProperty.ShowInvoiceErrorsUI, "Y" );

                    // Set indicator for Brewer, which Add-In it is from
                    job.setProperty( AlvavexProperty.FromOfficeAddin, "N" );

                    // This is needed for the Brewer to check invoice errors for Hybrid Profiles
                    if ( !string.IsNullOrWhiteSpace( Parameters.HybridSource ) )
                    {
                        // Both hybrid properties are set together, and only when HybridSource
                        // holds non-whitespace text.
                        job.setProperty( AlvavexProperty.HybridPdfSourceFilename, Parameters.HybridSource );
                        job.setProperty( AlvavexProperty.HybridOutputEnabled, "Y" );
                    }

                    // A single non-blank DstDirectory sets the destination directory, the last
                    // directory and the current-directory flag together.
                    if ( !string.IsNullOrWhiteSpace( Parameters.DstDirectory ) )
                    {
                        job.setProperty( AlvavexProperty.DestinationDirectory, Parameters.DstDirectory );
                        job.setProperty( AlvavexProperty.LastDirectory, Parameters.DstDirectory );
                        job.setProperty( AlvavexProperty.CurrentDirectory, "Y" );
                    }

                    if ( Parameters.Modifiers.HasFlag( Modifier.PDFUA ) )
                    {
                        // We create PDFUA documents
                        job.setProperty( AlvavexProperty.PdfUaOutput, "Y" );
                        // The version is written as its decimal string; for example, the default 1
                        // becomes "1".
                        job.setProperty( AlvavexProperty.PdfUaOutputVersion, Parameters.PdfUaVersion.ToString() );
                    }

                    // Apply all settings altered by customSettings
                    foreach ( var settingPair in Parameters.Settings )
                    {
                        // The overrides are set after the fixed properties above but before the
                        // invoice properties below.
                        job.setProperty( settingPair.Key, settingPair.Value );
                    }

                    // Each format case sets an invoice type, and every case except FatturaPA also
                    // sets a conformance level or version. PaymentTypeCode is passed only for the
                    // ZUGFeRD 2.3 formats, the XRechnung formats and FacturX Basic. A format
                    // without a case sets no invoice type.
                    switch ( Parameters.InvoiceAddIn.GetCurrentEInvoiceFormat() )
                    {
                        case EInvoiceFormat.ZUGFeRD10Basic:
                            job.setProperty( AlvavexProperty.InvoiceType, "zugferd1" );
                            job.setProperty( AlvavexProperty.Zugferd1ConformanceLevel, "basic" );
                            break;
                        case EInvoiceFormat.ZUGFeRD10Comfort:
                            job.setProperty( AlvavexProperty.InvoiceType, "zugferd1" );
                            job.setProperty( AlvavexProperty.Zugferd1ConformanceLevel, "comfort" );
                            break;
                        case EInvoiceFormat.ZUGFeRD23Basic:
                            job.setProperty( AlvavexProperty.InvoiceType, "zugferd2" );
                            job.setProperty( AlvavexProperty.Zugferd2ConformanceLevel, "basic" );
                            job.setProperty( AlvavexProperty.Zugferd2PaymentTypeCode, Parameters.PaymentTypeCode );
                            break;
                        case EInvoiceFormat.ZUGFeRD23Comfort:
                            job.setProperty( AlvavexProperty.InvoiceType, "zugferd2" );
                            job.setProperty( AlvavexProperty.Zugferd2ConformanceLevel, "comfort" );
                            job.setProperty( AlvavexProperty.Zugferd2PaymentTypeCode, Parameters.PaymentTypeCode );
                            break;
                        case EInvoiceFormat.ZUGFeRD23Extended:
                            job.setProperty( AlvavexProperty.InvoiceType, "zugferd2" );
                            job.setProperty( AlvavexProperty.Zugferd2ConformanceLevel, "extended" );
                            job.setProperty( AlvavexProperty.Zugferd2PaymentTypeCode, Parameters.PaymentTypeCode );
                            break;

                        case EInvoiceFormat.XRechnung200:
                            job.setProperty( AlvavexProperty.InvoiceType, "xrechnung" );
                            job.setProperty( AlvavexProperty.XRechnungVersion, "200" );
                            job.setProperty( AlvavexProperty.XRechnungPaymentTypeCode, Parameters.PaymentTypeCode );
                            break;
                        case EInvoiceFormat.XRechnung220:
                            job.setProperty( AlvavexProperty.InvoiceType, "xrechnung" );
                            job.setProperty( AlvavexProperty.XRechnungVersion, "220" );
                            job.setProperty( AlvavexProperty.XRechnungPaymentTypeCode, Parameters.PaymentTypeCode );
                            break;
                        case EInvoiceFormat.XRechnung231:
                            job.setProperty( AlvavexProperty.InvoiceType, "xrechnung" );
                            job.setProperty( AlvavexProperty.XRechnungVersion, "231" );
                            job.setProperty( AlvavexProperty.XRechnungPaymentTypeCode, Parameters.PaymentTypeCode );
                            break;
                        case EInvoiceFormat.XRechnung302:
                            job.setProperty( AlvavexProperty.InvoiceType, "xrechnung" );
                            job.setProperty( AlvavexProperty.XRechnungVersion, "302" );
                            job.setProperty( AlvavexProperty.XRechnungPaymentTypeCode, Parameters.PaymentTypeCode );
                            break;

                        case EInvoiceFormat.FacturXBasic:
                            job.setProperty( AlvavexProperty.InvoiceType, "facturx" );
                            job.setProperty( AlvavexProperty.FacturXConformanceLevel, "basic" );
                            job.setProperty( AlvavexProperty.FacturXPaymentTypeCode, Parameters.PaymentTypeCode );
                            break;
                        case EInvoiceFormat.FacturXComfort:
                            job.setProperty( AlvavexProperty.InvoiceType, "facturx" );
                            job.setProperty( AlvavexProperty.FacturXConformanceLevel, "comfort" );
                            break;

                        case EInvoiceFormat.FatturaPA:
                            job.setProperty( AlvavexProperty.InvoiceType, "fatturapa" );
                            break;
                    }

                    // Every Brewer job in this class calls start and then print in this order.
                    job.start();
                    job.print();

                    // InvoiceSuccess is false only for an error code of 1000. With any other code,
                    // the error list and the output path are read, even for a job that found
                    // invoice errors.
                    InvoiceSuccess = job.getError() != 1000;
                    if ( InvoiceSuccess )
                    {
                        // The errors come back as a JSON string; a blank value means the invoice
                        // passed.
                        ErrorString = job.getProperty( AlvavexProperty.InvoiceErrors );
                        DocPath = job.getProperty( AlvavexProperty.OutputFilename );
                    }
                }

                if ( InvoiceSuccess )
                {
                    try
                    {
                        if ( string.IsNullOrWhiteSpace( ErrorString ) )
                        {
                            // Success also needs the output file on disk. A missing file still
                            // ends the workflow but leaves HadSuccess false, which stops
                            // CreateOutput's loop.
                            if ( System.IO.File.Exists( DocPath ) )
                            {
                                HadSuccess = true;
                            }

                            Parameters.InvoiceAddIn.StopEInvoiceWorkflow();
                        }
                        else
                        {
                            // validate json string received by brewerAPI
                            JSONNode Document = JSON.Parse( ErrorString );

                            // Only a JSON array is forwarded, re-serialized, together with the
                            // retry callback. HadSuccess stays false, so the caller breaks its
                            // loop until that callback restarts CreateOutput.
                            if ( Document.IsArray )
                            {
                                Parameters.InvoiceAddIn.ReportEInvoiceErrors( ReattemptCallback, Document.AsArray.ToString() );
                            }
                            else
                            {
                                // Thrown only to reach the catch below, so a value that is not an
                                // array ends up in the log.
                                throw new Exception( "Invalid ErrorString is being used:\n" + ErrorString );
                            }
                        }
                    }
                    catch ( Exception exc )
                    {
                        // Any exception in this block, whether from parsing or from the add-in
                        // calls, is logged and swallowed, leaving HadSuccess false.
                        QuickLogger.LogError( string.Format( "Error in .NET when creating the e-invoice: {0}", exc ) );
                    }
                }
                else
                {
                    // Reached only when getError returned 1000.
                    QuickLogger.LogError( "Adapter call from .NET into the Brewer API initialization failed. (checkRibbon() failed)" );
                }
            };

            // The lambda is evaluated whenever the dialog calls it, so the dialog sees the value
            // set by the worker rather than the false held at construction.
            var dialog = new ProgressDialog( Parameters.ResourceManager, Worker, Parameters.ResourceManager.GetString( "Msg_CreatingOutput" ), () => HadSuccess, Parameters.ResourceManager.GetString( "Msg_EInvoiceAwaitComplete" ) );

            RibbonUtils.CenterOnOwner( dialog, Parameters.Hwnd, Parameters.IsMaximized );

            dialog.ShowDialog();

            return HadSuccess;
        }

        /// <summary>
        /// Calls the Brewer to create output, handles merge and opens the hybrid-pdf
        /// </summary>
        private static void CreatePDF( CreationParameters Parameters )
        {
            DialogBackgroundWorker Worker = new DialogBackgroundWorker();

            // The stages run in order: RTF conversion, Excel conversion with an overflow prompt,
            // merging, then the final job. The overflow answer and MergeCollect can each end the
            // handler early.
            Worker.DoWork += ( s, e ) =>
            {
                if ( !string.IsNullOrEmpty( Parameters.ExportedRTFDocument ) )
                {
                    RTF2PDF( Parameters );
                }

                if ( !string.IsNullOrEmpty( Parameters.ExportedExcelDocument ) )
                {
                    // Overflow is checked only on this path; CreateEInvoice uses the overload that
                    // discards it.
                    GetIntermediateExcelPDF( Parameters, out var OverflowDetected );

                    if ( OverflowDetected )
                    {
                        CustomMessageBox MsgBox = null;

                        // The message box is built and shown through the worker's dispatcher.
                        // Invoke is synchronous, so the worker waits here until the box closes.
                        Worker.Dispatcher?.Invoke( () =>
                        {
                            MsgBox = new CustomMessageBox( Parameters.ResourceManager.GetString( "Msg_Warning" ), Parameters.ResourceManager.GetString( "Msg_ExcelOverflow" ), Parameters.ResourceManager.GetString( "Text_Yes" ), Parameters.ResourceManager.GetString( "Text_No" ) );

                            RibbonUtils.CenterOnOwner( MsgBox, Parameters.Hwnd, Parameters.IsMaximized );
                            MsgBox.ShowDialog();
                        } );

                        // Work continues only when the second button was chosen. Any other result
                        // returns from the handler and no final PDF is written, and so does a null
                        // Dispatcher, which leaves MsgBox null.
                        if ( MsgBox?.Result != CustomMessageBox.ResultButton.Button2 )
                        {
                            return;
                        }
                    }
                }

                // Within this class the list is assigned only for the merge pass of CreateOutput.
                if ( Parameters.ExportedDocumentsToMerge.Count > 0 )
                {
                    GetMergedPDF( Parameters );
                }

                // merge support - if we are no permanent only, do not open document. Merge is done with this param
                if ( Parameters.MergeCollect )
                {
                    return;
                }

                // Finality output, without rtf since it was an itermediate step
                using ( AlvavexPdfbrewerApiJob job = new AlvavexPdfbrewerApiJob( 0 ) )
                {
                    job.setProperty( AlvavexProperty.LicenseCompany, "<LICENSE_COMPANY>" );
                    job.setProperty( AlvavexProperty.LicenseKey, "<LICENSE_KEY>" );

                    // Tell the Brewer the name of the invoking program
                    job.setProperty( AlvavexProperty.UsedTrigger, Utils.Version.GetApplicationString( Parameters.ParentProcessID ) );
                    job.setProperty( AlvavexProperty.SourceDocument, Parameters.DocName );
                    // Unlike the e-invoice job, the final job also gets the exported path as
                    // SourceDocumentPath.
                    job.setProperty( AlvavexProperty.SourceDocumentPath, Parameters.ExportedDocument );
                    job.setProperty( AlvavexProperty.InputFilename, Parameters.ExportedDocument );

                    job.setProperty( AlvavexProperty.ParentProcessID, Parameters.ParentProcessID );
                    if ( Parameters.IsMaximized )
                    {
                        job.setProperty( AlvavexProperty.HwndProgress, Worker.DialogHwnd.ToString() );
                    }
                    else
                    {
                        job.setProperty( AlvavexProperty.HwndProgress, Parameters.Hwnd.ToString() );
                    }

                    job.setProperty( AlvavexProperty.NonFullScreenPageMode, "nonFullScreen" );
                    job.setProperty( AlvavexProperty.FromOfficeAddin, "N" );

                    // Both checks keep an empty statistics object, such as the default new
                    // JSONObject() with no keys, from being sent.
                    if ( Parameters.Statistics != null && Parameters.Statistics.Count > 0 )
                    {
                        job.setProperty( AlvavexProperty.Statistics, Parameters.Statistics.ToString() );
                    }

                    // This is needed for the Brewer to check invoice errors for Hybrid Profiles
                    if ( !string.IsNullOrWhiteSpace( Parameters.HybridSource ) )
                    {
                        job.setProperty( AlvavexProperty.HybridPdfSourceFilename, Parameters.HybridSource );
                        job.setProperty( AlvavexProperty.HybridOutputEnabled, "Y" );
                    }

                    if ( Parameters.Modifiers.HasFlag( Modifier.PDFUA ) )
                    {
                        // We create PDFUA documents
                        job.setProperty( AlvavexProperty.PdfUaOutput, "Y" );
                        job.setProperty( AlvavexProperty.PdfUaOutputVersion, Parameters.PdfUaVersion.ToString() );
                    }

                    // Apply all settings altered by customSettings
                    foreach ( var settingPair in Parameters.Settings )
                    {
                        // The overrides come before the destination directory block, so a
                        // non-blank DstDirectory is set later than any directory value from
                        // Settings.
                        job.setProperty( settingPair.Key, settingPair.Value );
                    }

                    if ( !string.IsNullOrWhiteSpace( Parameters.DstDirectory ) )
                    {
                        job.setProperty( AlvavexProperty.DestinationDirectory, Parameters.DstDirectory );
                        job.setProperty( AlvavexProperty.LastDirectory, Parameters.DstDirectory );
                        job.setProperty( AlvavexProperty.CurrentDirectory, "Y" );
                    }

                    job.start();
                    job.print();
                }
            };

            // No completion delegate is passed and nothing is returned, so CreateOutput learns
            // nothing about how this job ended.
            var dialog = new ProgressDialog( Parameters.ResourceManager, Worker, Parameters.ResourceManager.GetString( "Msg_SavingWait" ) );

            RibbonUtils.CenterOnOwner( dialog, Parameters.Hwnd, Parameters.IsMaximized );
            dialog.ShowDialog();
        }

        /// <summary>
        /// Strips a trailing "_TEMP_FILE" from every input file name, renaming each file on disk,
        /// and strips it from the destination path too. It then runs pdftk from the Windows
        /// System32 folder with the destination first and the inputs after it, and waits for it to
        /// exit without checking the exit code or output.
        /// </summary>
        internal static void GetMergedPDF( CreationParameters Parameters )
        {
            // The $ anchor limits stripping to the end of the name. For example,
            // "C:\Out\part1_TEMP_FILE" becomes "C:\Out\part1", while "a_TEMP_FILE.pdf" is left as
            // it is.
            var PdfTempIndicatorRegex = new System.Text.RegularExpressions.Regex( "_TEMP_FILE$" );
            List<string> AllNames = new List<string>();

            foreach ( var filepath in Parameters.ExportedDocumentsToMerge )
            {
                var Filename = System.IO.Path.GetFileName( filepath );
                var UnrenamedFile = PdfTempIndicatorRegex.Replace( Filename, "" );
                var UnrenamedPath = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( filepath ), UnrenamedFile );

                AllNames.Add( UnrenamedPath );
                // File.Move throws if the target name already exists. That ends the merge, and the
                // files handled so far stay renamed.
                System.IO.File.Move( filepath, UnrenamedPath );
            }

            // we do the same to the destination file path
            var TEMPOutputFile = PdfTempIndicatorRegex.Replace( Parameters.ExportedDocument, "" );
            // The regex runs on the full path here. When that path is rooted, Path.Combine returns
            // it as it is, so "C:\Out\merged_TEMP_FILE" ends up as "C:\Out\merged".
            Parameters.ExportedDocument = System.IO.Path.Combine( System.IO.Path.GetDirectoryName( Parameters.ExportedDocument ), TEMPOutputFile );

            System.Diagnostics.Process mergeProcess = new System.Diagnostics.Process();
            System.Diagnostics.ProcessStartInfo procStartInfo = new System.Diagnostics.ProcessStartInfo
            {
                FileName = System.Environment.GetFolderPath( System.Environment.SpecialFolder.Windows ) + "\\System32\\pdftk.exe", // get the env var for windows/system32 and add pdftk.exe
                Arguments = "\"" + Parameters.ExportedDocument + "\" " + string.Join( " ", AllNames.Select( name => "\"" + name + "\"" ) ), // quote all filepaths, if there are special characters like spaces in the names
                RedirectStandardOutput = true,
                UseShellExecute = false
            };

            mergeProcess.StartInfo = procStartInfo;

            mergeProcess.Start();

            // Blocks the worker until pdftk exits, so CreatePDF's final job starts only after the
            // merge process has ended.
            mergeProcess.WaitForExit();
            mergeProcess.Dispose();
        }

        /// <summary>
        /// Runs one Brewer job that writes an intermediate PDF of ExportedRTFDocument into
        /// TempPath, named after DocName; it returns nothing and reads no error.
        /// </summary>
        private static void RTF2PDF( CreationParameters Parameters )
        {
            using ( AlvavexPdfbrewerApiJob job = new AlvavexPdfbrewerApiJob( 0 ) )
            {
                job.setProperty( AlvavexProperty.LicenseCompany, "<LICENSE_COMPANY>" );
                job.setProperty( AlvavexProperty.LicenseKey, "<LICENSE_KEY>" );

                // Marking this print source as an intermediate step.
                job.setProperty( AlvavexProperty.BrewerIntermediateStep, "Y" );

                // Input file
                job.setProperty( AlvavexProperty.InputFilename, Parameters.ExportedRTFDocument );

                // Intermediate settings
                job.setProperty( AlvavexProperty.UsedProfile, "INFILE" );
                job.setProperty( AlvavexProperty.SaveLocation, "1" ); // This allows to set the Destination properties below
                job.setProperty( AlvavexProperty.FileExistsAction, "Y" );
                job.setProperty( AlvavexProperty.PdfVersion, "14" );
                job.setProperty( AlvavexProperty.StartAction, "1" );
                job.setProperty( AlvavexProperty.FileQuery, "1" );
                job.setProperty( AlvavexProperty.DestinationDirectory, Parameters.TempPath );
                job.setProperty( AlvavexProperty.DestinationFilename, Parameters.DocName );
                job.setProperty( AlvavexProperty.ApiSynchronization, "1" );
                // Only the RTF job sets ShowFormfields; the Excel job applies
                // ExcelIntermediateSettings instead.
                job.setProperty( AlvavexProperty.ShowFormfields, "Y" );

                job.start();
                job.print();
            }
        }

        /// <summary>
        /// Lets callers that ignore overflow, such as CreateEInvoice, avoid an unused out variable.
        /// </summary>
        private static void GetIntermediateExcelPDF( CreationParameters Parameters )
        {
            GetIntermediateExcelPDF( Parameters, out bool OverflowDetected );
        }

        private static void GetIntermediateExcelPDF( CreationParameters Parameters, out bool OverflowDetected )
        {
            // Stays false unless a matching overflow entry is found, including when the job
            // returns no text or a value that is not an array.
            OverflowDetected = false;

            using ( AlvavexPdfbrewerApiJob job = new AlvavexPdfbrewerApiJob( 0 ) )
            {
                job.setProperty( AlvavexProperty.LicenseCompany, "<LICENSE_COMPANY>" );
                job.setProperty( AlvavexProperty.LicenseKey, "<LICENSE_KEY>" );

                // Marking this print source as an intermediate step.
                job.setProperty( AlvavexProperty.BrewerIntermediateStep, "Y" );

                // Input file
                job.setProperty( AlvavexProperty.InputFilename, Parameters.ExportedExcelDocument );

                // Intermediate settings
                job.setProperty( AlvavexProperty.UsedProfile, "INFILE" );
                job.setProperty( AlvavexProperty.SaveLocation, "1" ); // This allows to set the Destination properties below
                job.setProperty( AlvavexProperty.FileExistsAction, "Y" );
                job.setProperty( AlvavexProperty.PdfVersion, "14" );
                job.setProperty( AlvavexProperty.StartAction, "1" );
                job.setProperty( AlvavexProperty.FileQuery, "1" );
                job.setProperty( AlvavexProperty.DestinationDirectory, Parameters.TempPath );
                job.setProperty( AlvavexProperty.DestinationFilename, Parameters.DocName );
                job.setProperty( AlvavexProperty.ApiSynchronization, "1" );

                // Apply the intermediate Excel settings
                foreach ( var settingPair in Parameters.ExcelIntermediateSettings )
                {
                    // Applied after the fixed intermediate properties above.
                    job.setProperty( settingPair.Key, settingPair.Value );
                }

                job.start();
                job.print();

                // The extracted text is read after print and before the job is disposed at the end
                // of the using block.
                var excelInformation = job.getProperty( AlvavexProperty.ExtractedText );

                if ( !string.IsNullOrEmpty( excelInformation ) )
                {
                    JSONNode Document = JSON.Parse( excelInformation );

                    if ( !Document.IsArray )
                    {
                        // The method then returns with OverflowDetected still false.
                        QuickLogger.LogError( "Received corrupted element from Brewer:\n" + excelInformation );

                        return;
                    }

                    // Check if we have overflowing pages or items
                    foreach ( JSONNode entry in Document.AsArray )
                    {
                        // Entries that are not objects are skipped, as are entries with no
                        // zugferdDocumentPageForms array and entries whose page list is empty.
                        if ( !entry.IsObject )
                        {
                            continue;
                        }

                        JSONObject EntryObject = entry.AsObject;

                        if ( EntryObject[ "zugferdDocumentPageForms" ] == null || !EntryObject[ "zugferdDocumentPageForms" ].IsArray )
                        {
                            continue;
                        }

                        JSONArray Pages = EntryObject[ "zugferdDocumentPageForms" ].AsArray;

                        // Only the first page form of each entry is checked.
                        if ( Pages.Count < 1 || !Pages[ 0 ].IsObject )
                        {
                            continue;
                        }

                        JSONObject Page = Pages[ 0 ].AsObject;

                        // Overflow counts only when overflowMessage is a string with
                        // non-whitespace text. For example,
                        // {"zugferdDocumentPageForms":[{"overflowMessage":"too long"}]} sets the
                        // flag, while "" or a number does not.
                        if ( Page[ "overflowMessage" ] == null || !Page[ "overflowMessage" ].IsString || string.IsNullOrWhiteSpace( Page[ "overflowMessage" ].Value ) )
                        {
                            continue;
                        }

                        OverflowDetected = true;
                        QuickLogger.LogWarning( "PDF is total overflowing one of the A4 areas.\n" + excelInformation );

                        // One hit is enough to trigger the prompt, so the scan stops at the first
                        // overflow found.
                        break;
                    }
                }
            }
        }
    }
}
