/*
 * Analyses one PDF in the background to judge whether its sender and recipient address blocks
 * satisfy a fixed check mask, and caches the results in a JSON file next to the PDF. The
 * constructor starts Analyse2 on a worker task. Analyse2 checks the mask, runs AddressDetection
 * and stores only the resulting status. The longer Analyse path extracts hOCR text, parses the
 * address JSON and, for a relocated address, writes a corrected copy and checks it again. Both
 * paths go through LoadCache and StoreCache, which share the instance properties, and both end by
 * setting Completed and raising PropertyChanged.
 */
using Alvavex.Wrappers;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using FensaTo.Analysis;
using FensaTo.AddressExtraction;
using FensaTo.Utils;
using SimpleJSON;
using FensaTo.UI;

namespace FensaTo.Analysis
{
    /// <summary>
    /// Results are written from a worker thread, and PropertyChanged is raised there once, after
    /// Completed is set. Observers should treat the other properties as unset until then.
    /// </summary>
    public class Document : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;
        /// <summary>
        /// Static fields initialise in textual order, so this string must stay above the rule set
        /// parsed from it, and that set above the two lookups that follow. If the order changed,
        /// Parse or Get would run before its input is assigned.
        /// </summary>
        private static string CheckMask = "^B1660:A21,^B1667:A4";
        private static CheckMaskRuleSet CheckMaskRules = CheckMaskRuleSet.Parse(CheckMask);
        /// <summary>
        /// The sender and recipient rules supply the target rectangles, in points, where the
        /// relocated address text is drawn.
        /// </summary>
        private static CheckMaskRule SenderRule = CheckMaskRules.Get(TargetAddressesRule.SenderKeys);
        private static CheckMaskRule RecipientRule = CheckMaskRules.Get(TargetAddressesRule.RecipientKeys);

        public string FilePath { get; set; } = string.Empty;
        public string FilePathAfter { get; set; } = string.Empty;
        public string CheckMaskViolation { get; set; } = string.Empty;
        public string CheckMaskViolationAfter { get; set; } = string.Empty;
        public string Sender { get; set; } = string.Empty;
        public string Recipient { get; set; } = string.Empty;
        /// <summary>
        /// Four numbers in left, top, right, bottom order, as Rectangle.FromLTRB consumes them when
        /// erasing the original block. They are cached but not public.
        /// </summary>
        private JSONArray SenderLTRB { get; set; } = new JSONArray();
        private JSONArray RecipientLTRB { get; set; } = new JSONArray();
        public string FailureMessage { get; set; } = string.Empty;
        /// <summary>
        /// The analysis is fire-and-forget: the constructor returns at once, and Analyse2 catches
        /// its own exceptions into Failure and FailureMessage.
        /// </summary>
        public Document(String FilePath)
        {
            this.FilePath = FilePath;
            Task.Factory.StartNew(() => this.Analyse2());
        }

        /// <summary>
        /// The cache sits beside the PDF under the full file name plus an extension, e.g.
        /// C:\in\a.pdf gives C:\in\a.pdf.cibcache.
        /// </summary>
        public string CacheFile
        {
            get
            {
                return Path.GetDirectoryName(FilePath) + @"\" + Path.GetFileName(FilePath) + ".cibcache";
            }
        }

        /// <summary>
        /// Output PDF that overlays the remaining check-mask violations on the original. Its
        /// existence is what stops Analyse from drawing it again.
        /// </summary>
        public string AfterCheckMaskErrorsFile
        {
            get
            {
                return Path.GetDirectoryName(FilePath) + @"\" + Path.GetFileName(FilePath) + ".cibcmre";
            }
        }

        public int PageCount { get; set; }
        public bool CheckMaskOK { get; set; }
        public bool CheckMaskOKAfter { get; set; }
        public bool AddressOK { get; set; }
        public bool Completed { get; set; }
        public bool Failure { get; set; }
        /// <summary>
        /// Starts with a newline, so the text is laid out as a line break, then the sender, then
        /// another break, then the recipient.
        /// </summary>
        public string SenderRecipient { get { return Environment.NewLine + Sender + Environment.NewLine + Recipient; } }
        public AddressStatus AddressStatus { get; set; }
        public bool SecondChanceWithOCR { get; set; }

        /// <summary>
        /// Each stage runs only when its cache key is missing. LoadCache's dictionary maps every
        /// key to true if it was read from the file and false if a default was used, so a fresh
        /// file with all keys skips the whole block.
        /// </summary>
        void Analyse()
        {
            try
            {
                Dictionary<string, bool> Cached = LoadCache();

                // An empty dictionary means no cache file exists. Any false entry means at least
                // one value still has to be computed.
                if (Cached.Count == 0 || Cached.Any((Entry) => { return !Entry.Value; }))
                {
                    using (AlvavexPdfToolbox2Job Job1 = new AlvavexPdfToolbox2Job())
                    {
                        // The first job builds its license data inline; every later job reads it
                        // from SettingsManager.
                        Job1.SetProperty(AlvavexProperty.LicenseCompany, String.Join(";", new string[] { "Privovia", "FensaTo", "Enterprise" }));
                        Job1.SetProperty(AlvavexProperty.LicenseKey, String.Join("-", new string[] { "3-matches-expire-on-2022-09-27", 2008.ToString(), "H2SFE-PBDHY-LPOCZ-RNZMS-KZAZH-OSMNX-NGRAJ-UTKXU-XDCQI-BZWRK-SKXIU-CEGBW-RBIMH-FKVQI-PSMYR-VUVQI-FLMQP-DTQZS-OATDU-JJSXQ" }));
                        Job1.SetProperty(AlvavexProperty.InputFilename, AlvavexPdfToolbox2.EscapeInputFilename(FilePath));

                        // This first Execute only opens the input so the page count can be read.
                        // Later stages reuse the same job and add properties before executing
                        // again.
                        Job1.Execute();
                        
                        bool PageCountPresent = false;
                        if (!Cached.TryGetValue("PageCount", out PageCountPresent) || PageCountPresent == false)
                        {
                            if (int.TryParse(Job1.GetProperty("PageCount"), out int Result))
                            {
                                PageCount = Result;
                            }
                        }

                        bool CheckMaskOKPresent = false;
                        // The mask check must run before address parsing, because ParseAddressInfo
                        // reads CheckMaskOK to choose between Valid and Relocated.
                        if (!Cached.TryGetValue("CheckMaskViolation", out CheckMaskOKPresent) || CheckMaskOKPresent == false)
                        {
                            Job1.SetProperty(AlvavexProperty.CheckMask, CheckMask);
                            Job1.Execute();
                            CheckMaskViolation = Job1.GetProperty(AlvavexProperty.CheckMaskViolations);
                            CheckMaskOK = String.IsNullOrWhiteSpace(CheckMaskViolation);
                        }

                        // AddressStatus here still holds the cached value or its default of None.
                        // Extraction runs when no status was cached, or when a cached status other
                        // than Invalid or None lacks its coordinate arrays.
                        if (!IsPresent(Cached, "AddressStatus") ||
                            (IsPresent(Cached, "AddressStatus") && AddressStatus != AddressStatus.Invalid && AddressStatus != AddressStatus.None && 
                                (!IsPresent(Cached, "SenderLTRB") || !IsPresent(Cached, "RecipientLTRB"))))
                        {
                            Job1.SetProperty(AlvavexProperty.FillTextOutput, "true");
                            Job1.SetProperty(AlvavexProperty.TextExtraction, "true");
                            Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.IncludeFontInfo, "true");
                            Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.PageSelection, "true");
                            // Bounding boxes are requested in page dot space. The LTRB values used
                            // below for erasing come from this output.
                            Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.FormattingOptions, @"<FORMATTING><HOCR bbox-space=""page:dot"" content-line-width-avg=""false"" all-page-text=""false""/></FORMATTING>");

                            Job1.Execute();

                            String HOCR = Job1.GetSubProperty(AlvavexProperty.TextOutput, AlvavexProperty.Hocr);
                            String JSON = GetAddressInfo(HOCR);
                            ParseAddressInfo(JSON, out AddressStatus SenderRecipientStatus, out String Sender, out String Recipient, out JSONArray SenderLTRB, out JSONArray RecipientLTRB, out int SuggestedLeftMargin);

                            AddressStatus = SenderRecipientStatus;
                            this.Sender = Sender;
                            this.Recipient = Recipient;
                            this.SenderLTRB = SenderLTRB;
                            this.RecipientLTRB = RecipientLTRB;

                            // For a relocated address, the original blocks are erased and the same
                            // text is redrawn at the rule rectangles, producing a corrected copy
                            // at FilePathAfter.
                            if (AddressStatus == AddressStatus.Relocated)
                            {
                                Rectangle SenderRect = Rectangle.FromLTRB((int)SenderLTRB[0], (int)SenderLTRB[1], (int)SenderLTRB[2], (int)SenderLTRB[3]);
                                Rectangle RecipientRect = Rectangle.FromLTRB((int)RecipientLTRB[0], (int)RecipientLTRB[1], (int)RecipientLTRB[2], (int)RecipientLTRB[3]);
                                // The margin extends only left and top. For LTRB 100,200,300,260:
                                // left 95, top 195, width 205, height 65, so the right edge stays
                                // at 300 and the bottom at 260.
                                int OverhangLimit = 5;

                                JSONObject SenderEraseAreaRect = new JSONObject();
                                SenderEraseAreaRect["left"] = SenderRect.X - OverhangLimit;
                                SenderEraseAreaRect["top"] = SenderRect.Y - OverhangLimit;
                                SenderEraseAreaRect["width"] = SenderRect.Width + OverhangLimit;
                                SenderEraseAreaRect["height"] = SenderRect.Height + OverhangLimit;

                                JSONObject RecipientEraseAreaRect = new JSONObject();
                                RecipientEraseAreaRect["left"] = RecipientRect.X - OverhangLimit;
                                RecipientEraseAreaRect["top"] = RecipientRect.Y - OverhangLimit;
                                RecipientEraseAreaRect["width"] = RecipientRect.Width + OverhangLimit;
                                RecipientEraseAreaRect["height"] = RecipientRect.Height + OverhangLimit;

                                JSONArray EraseAreaRects = new JSONArray();
                                EraseAreaRects.Add(SenderEraseAreaRect);
                                EraseAreaRects.Add(RecipientEraseAreaRect);

                                JSONObject RedactItem = new JSONObject();
                                RedactItem.Add("begin-symbol", "true");
                                RedactItem.Add("erase-areas", EraseAreaRects);

                                JSONArray RedactConfiguration = new JSONArray();
                                RedactConfiguration.Add(RedactItem);

                                JSONArray SelectionPages = new JSONArray();
                                // The drawn shapes are limited to the first page.
                                SelectionPages.Add("first");

                                const int LineWidth = 8;
                                JSONObject SenderLine = new JSONObject();
                                SenderLine.Add("rect", SenderRule.GetRectJSONArray(CheckMaskRuleDistanceUnit.Points));
                                SenderLine.Add("fill", 1);
                                SenderLine.Add("type", "line");

                                JSONArray ShapesArray = new JSONArray();
                                ShapesArray.Add(SenderLine);

                                JSONObject ShapeArea = new JSONObject();
                                ShapeArea.Add("text-mode", "textuniform");
                                ShapeArea.Add("width", LineWidth);
                                ShapeArea.Add("pen-unit", "points");
                                ShapeArea.Add("color", "blue");
                                ShapeArea.Add("label", "Sender");
                                ShapeArea.Add("text", Sender);
                                ShapeArea.Add("pages", SelectionPages);
                                ShapeArea.Add("shapes", ShapesArray);

                                JSONObject RecipientLine = new JSONObject();
                                RecipientLine.Add("rect", RecipientRule.GetRectJSONArray(CheckMaskRuleDistanceUnit.Points));
                                RecipientLine.Add("fill", 1);
                                RecipientLine.Add("type", "line");

                                JSONArray ShapesArray2 = new JSONArray();
                                ShapesArray2.Add(RecipientLine);

                                JSONObject ShapeArea2 = new JSONObject();
                                ShapeArea2.Add("text-mode", "textuniform");
                                ShapeArea2.Add("width", 10);
                                ShapeArea2.Add("pen-unit", "points");
                                ShapeArea2.Add("color", "blue");
                                ShapeArea2.Add("label", "Recipient");
                                // Newlines are removed from the recipient text before it is drawn;
                                // the sender text is passed unchanged.
                                ShapeArea2.Add("text", Recipient.Replace("\n", ""));
                                ShapeArea2.Add("pages", SelectionPages);
                                ShapeArea2.Add("shapes", ShapesArray2);

                                JSONArray ShapeAreas = new JSONArray();
                                ShapeAreas.Add(ShapeArea);
                                ShapeAreas.Add(ShapeArea2);

                                JSONObject FormEditorAddLinesJSON = new JSONObject();
                                FormEditorAddLinesJSON.Add("add-linear-shapes", ShapeAreas);

                                string TempFolder = FileUtils.GetVellatixTempFolder();
                                // A fresh GUID per run keeps the temporary and corrected file
                                // names unique in the shared temp folder.
                                string RunId = Guid.NewGuid().ToString("N");
                                string TempFile = TempFolder + RunId + @"_TEMP.pdf";

                                FilePathAfter = TempFolder + RunId + @"_TEMP_AFTER.pdf";

                                using (AlvavexPdfToolbox2Job Job2 = new AlvavexPdfToolbox2Job())
                                {
                                    Job2.SetProperty(AlvavexProperty.LicenseCompany, SettingsManager.LC);
                                    Job2.SetProperty(AlvavexProperty.LicenseKey, SettingsManager.LK);
                                    Job2.SetProperty(AlvavexProperty.InputFilename, AlvavexPdfToolbox2.EscapeInputFilename(FilePath));
                                    Job2.SetProperty(AlvavexProperty.OutputFilename, TempFile);
                                    Job2.SetProperty(AlvavexProperty.Redact, "true");
                                    Job2.SetSubProperty(AlvavexProperty.Redact, AlvavexProperty.Configuration, RedactConfiguration.ToString());
                                    Job2.SetProperty(AlvavexProperty.FormEditor, FormEditorAddLinesJSON.ToString());
                                    // The first pass applies the redaction and the added shapes
                                    // and writes the temporary file.
                                    Job2.Execute();

                                    // The same job executes again, with only the output file and
                                    // the form editor setting changed, to write the corrected
                                    // file.
                                    Job2.SetProperty(AlvavexProperty.OutputFilename, FilePathAfter);

                                    Job2.SetProperty(AlvavexProperty.FormEditor, "remove-all-images");
                                    Job2.Execute();
                                }

                                // The temporary file is deleted once both passes finish. The
                                // corrected file is kept until its own mask check below.
                                if (File.Exists(TempFile))
                                {
                                    File.Delete(TempFile);
                                }
                            }
                        }

                        // Second attempt for a missing or invalid address: OCR on the configured
                        // server, then text extraction of all text, including recognised text. The
                        // same parse overwrites the address fields.
                        if (AddressStatus != AddressStatus.Relocated && AddressStatus != AddressStatus.Valid)
                        {
                            bool SecondChanceWithOCRPresent = false;
                            // Skipped when the cache already marks the OCR attempt as done, even
                            // if the address is still invalid.
                            if (!Cached.TryGetValue("SecondChanceWithOCR", out SecondChanceWithOCRPresent) || SecondChanceWithOCRPresent == false)
                            {
                                Job1.SetProperty(AlvavexProperty.FillTextOutput, "true");
                                Job1.SetProperty(AlvavexProperty.OCR, "true");
                                Job1.SetSubProperty(AlvavexProperty.OCR, AlvavexProperty.PageSelection, "true");
                                Job1.SetSubProperty(AlvavexProperty.OCR, AlvavexProperty.MemoryOutput, "true");
                                Job1.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.Recognize, "text");
                                Job1.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.OCRLanguage, "All Languages");
                                Job1.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.DeeperUrl, SettingsManager.Instance.Settings.OCRServerAddress);
                                Job1.SetSubProperty(AlvavexProperty.AlvavexOCR, AlvavexProperty.DeeperAuthentication, SettingsManager.Instance.Settings.OCRServerAuthentication);

                                Job1.SetProperty(AlvavexProperty.TextExtraction, "true");
                                Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.IncludeFontInfo, "true");
                                Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.PageSelection, "true");
                                Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.SelectionFilter, "all-text-incl");
                                Job1.SetSubProperty(AlvavexProperty.TextExtraction, AlvavexProperty.FormattingOptions, @"<FORMATTING><HOCR bbox-space=""page:dot"" content-line-width-avg=""false"" all-page-text=""false""/></FORMATTING>");

                                Job1.Execute();

                                String HOCR__ = Job1.GetSubProperty(AlvavexProperty.TextOutput, AlvavexProperty.Hocr);

                                String JSON__ = GetAddressInfo(HOCR__);

                                ParseAddressInfo(JSON__, out AddressStatus SenderRecipientStatus__, out String Sender__, out String Recipient__, out JSONArray SenderLTRB__, out JSONArray RecipientLTRB__, out int SuggestedLeftMargin__);

                                AddressStatus = SenderRecipientStatus__;
                                this.Sender = Sender__;
                                this.Recipient = Recipient__;
                                this.SenderLTRB = SenderLTRB__;
                                this.RecipientLTRB = RecipientLTRB__;
                            }
                        }

                        // Set whether or not OCR ran, so the stored cache marks the attempt as
                        // done and later loads skip it.
                        SecondChanceWithOCR = true;
                    }

                    // The corrected copy is checked against the same mask, so CheckMaskOKAfter
                    // reports whether relocation fixed the violations.
                    if (AddressStatus == AddressStatus.Relocated && File.Exists(FilePathAfter))
                    {
                        if (!IsPresent(Cached, "CheckMaskViolationAfter"))
                        {
                            using (AlvavexPdfToolbox2Job Job1 = new AlvavexPdfToolbox2Job())
                            {
                                Job1.SetProperty(AlvavexProperty.LicenseCompany, SettingsManager.LC);
                                Job1.SetProperty(AlvavexProperty.LicenseKey, SettingsManager.LK);
                                Job1.SetProperty(AlvavexProperty.InputFilename, AlvavexPdfToolbox2.EscapeInputFilename(FilePathAfter));

                                Job1.SetProperty(AlvavexProperty.CheckMask, CheckMask);

                                Job1.Execute();

                                CheckMaskViolationAfter = Job1.GetProperty(AlvavexProperty.CheckMaskViolations);
                                CheckMaskOKAfter = String.IsNullOrWhiteSpace(CheckMaskViolationAfter);
                            }
                        }
                    }
                    else
                    {
                        // With no corrected copy, the violations after correction are the original
                        // ones.
                        CheckMaskViolationAfter = CheckMaskViolation;
                    }

                    // The corrected copy exists only to be measured and is deleted afterwards.
                    // FilePathAfter is empty unless relocation ran, and File.Exists returns false
                    // for an empty path.
                    if (System.IO.File.Exists(FilePathAfter))
                    {
                        System.IO.File.Delete(FilePathAfter);
                    }

                    StoreCache();
                }

                // This step runs even on a full cache hit. It draws the remaining violations onto
                // the original PDF once and relies on the errors file's existence to avoid
                // repeating.
                if (!String.IsNullOrWhiteSpace(CheckMaskViolationAfter) && !File.Exists(AfterCheckMaskErrorsFile))
                {
                    string Shapes;
                    HashSet<string> MandatoryIDs, ForbiddenIDs;
                    // The helper returns a shape description for drawing. The mandatory and
                    // forbidden ID sets it also returns are not used here.
                    Shapes = CheckMaskUtils.CheckMaskViolationToShapes(CheckMaskViolationAfter, out MandatoryIDs, out ForbiddenIDs);

                    using (AlvavexPdfToolbox2Job Job2 = new AlvavexPdfToolbox2Job())
                    {
                        Job2.SetProperty(AlvavexProperty.LicenseCompany, SettingsManager.LC);
                        Job2.SetProperty(AlvavexProperty.LicenseKey, SettingsManager.LK);
                        Job2.SetProperty(AlvavexProperty.InputFilename, AlvavexPdfToolbox2.EscapeInputFilename(FilePath));                        

                        Job2.SetProperty(AlvavexProperty.DrawShape, Shapes);

                        Job2.SetProperty(AlvavexProperty.OutputFilename, AfterCheckMaskErrorsFile);

                        Job2.Execute();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception in any stage ends the run. The message keeps the file path and the
                // full exception text, and nothing is written to the cache.
                Failure = true;
                FailureMessage = FilePath + Environment.NewLine + e.ToString();
            }

            // Completed is set even after a failure. Passing null in PropertyChangedEventArgs
            // tells WPF-style bindings that every property may have changed.
            Completed = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        /// <summary>
        /// Lighter path: check the mask, detect addresses with OCR fallback and the test rules, and
        /// store only the status. StoreCache still writes every key, so a later LoadCache finds
        /// them all present with their current values.
        /// </summary>
        private void Analyse2()
        {
            try
            {
                bool CachedAddressStatusPresent = false;
                // Whenever a cache file exists, LoadCache always adds an AddressStatus entry, true
                // or false. TryGetValue then succeeds, so detection runs only when there is no
                // cache file at all.
                if (!LoadCache().TryGetValue("AddressStatus", out CachedAddressStatusPresent) && CachedAddressStatusPresent == false)
                {
                    string Violations;
                    AlvavexPdfToolbox2.IsCheckMaskValid(SettingsManager.LC, SettingsManager.LK, FilePath, CheckMask, null, out Violations);

                    HashSet<string> FailedMandatory, FailedForbidden;
                    // Only the failed mandatory and forbidden IDs are used here. They tell
                    // detection which mask regions did not pass.
                    CheckMaskUtils.CheckMaskViolationToShapes(Violations, out FailedMandatory, out FailedForbidden);

                    DetectionResult Result = AddressDetection.PerformDetection(new DetectionInfo
                    {
                        InputFile = FilePath,
                        UseOCRAsFallback = true,
                        FailedMandatory = FailedMandatory,
                        FailedForbidden = FailedForbidden,
                        TestMode = true,
                        Rules = TargetAddressesRule.GetTestRules()
                    });

                    AddressStatus = Result.Status;

                    StoreCache();
                }
            }
            catch (Exception e)
            {
                Failure = true;
                FailureMessage = FilePath + Environment.NewLine + e.ToString();
            }

            Completed = true;
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }


        /// <summary>
        /// Runs address recognition on hOCR text and returns the recognised JSON. It returns an
        /// empty string when the job reports a nonzero result.
        /// </summary>
        private string GetAddressInfo(string HOCR)
        {
            String OutputJSON = String.Empty;


            using (TextToolboxJob Job = new TextToolboxJob())
            {
                // The hOCR is passed as an in-memory buffer, not a file. The job receives the
                // buffer's address in hexadecimal and its byte length.
                byte[] Buffer = Encoding.UTF8.GetBytes(HOCR);
                unsafe
                {
                    // Pinning keeps the garbage collector from moving the array while native code
                    // reads it. The pin lasts only to the end of this block, so the job must
                    // execute inside it.
                    fixed (byte* UnmanagedData = Buffer)
                    {
                        Job.SetProperty(TextToolboxProperty.InputFilename, string.Format("--incoming-buffer=0x{0},{1}", ((IntPtr)UnmanagedData).ToString("X"), Buffer.Count()));
                        Job.SetProperty(TextToolboxProperty.AddressRecognition, "true");
                        uint Result = Job.ExecuteNoThrow();

                        if (Result == 0)
                        {
                            OutputJSON = Job.GetProperty(TextToolboxProperty.AddressRecognition, TextToolboxProperty.Output);
                        }
                    }
                }
            }

            return OutputJSON;
        }

        /// <summary>
        /// Defaults are set first, so every early return leaves Invalid, empty strings, empty
        /// arrays and a margin of 0. Any input that does not match the expected shape yields
        /// Invalid.
        /// </summary>
        private void ParseAddressInfo(string AddressInfoJSON, out AddressStatus AddressStatus, out String Sender, out String Recipient, out JSONArray SenderLTRB, out JSONArray RecipientLTRB, out int SuggestedLeftMargin)
        {
            AddressStatus = AddressStatus.Invalid;
            Sender = String.Empty;
            Recipient = String.Empty;
            SenderLTRB = new JSONArray();
            RecipientLTRB = new JSONArray();
            SuggestedLeftMargin = 0;

            if (!string.IsNullOrWhiteSpace(AddressInfoJSON))
            {
                JSONNode TextToolboxOutput = JSONNode.Parse(AddressInfoJSON);

                // Only the first member of the top-level object is read. It needs a numeric
                // suggested-left-margin plus Sender and Recipient objects.
                if (TextToolboxOutput.IsObject && TextToolboxOutput.AsObject.Count > 0 && TextToolboxOutput.AsObject[0]["suggested-left-margin"] != null && TextToolboxOutput.AsObject[0]["suggested-left-margin"].IsNumber &&
                    TextToolboxOutput.AsObject[0]["Sender"] != null && TextToolboxOutput.AsObject[0]["Sender"].IsObject && TextToolboxOutput.AsObject[0]["Recipient"] != null && TextToolboxOutput.AsObject[0]["Recipient"].IsObject)
                {
                    JSONObject SenderObject = TextToolboxOutput.AsObject[0]["Sender"].AsObject;
                    JSONObject RecipientObject = TextToolboxOutput.AsObject[0]["Recipient"].AsObject;

                    if (SenderObject["textuniform"] == null || SenderObject["lefttopright"] == null || RecipientObject["textuniform"] == null || RecipientObject["lefttopright"] == null)
                    {
                        AddressStatus = AddressStatus.Invalid;
                        return;
                    }

                    // The text and coordinates are assigned before the emptiness checks, so the
                    // caller receives them even when the status becomes InvalidSender or
                    // InvalidRecipient.
                    Sender = SenderObject["textuniform"].Value;
                    SenderLTRB = SenderObject["lefttopright"].AsArray;
                    Recipient = RecipientObject["textuniform"].Value;
                    RecipientLTRB = RecipientObject["lefttopright"].AsArray;

                    bool EmptyRecipient = string.IsNullOrEmpty(Recipient);
                    bool EmptySender = string.IsNullOrEmpty(Sender);
                    if (EmptyRecipient && EmptySender) // Unrecognised address
                    {
                        AddressStatus = AddressStatus.Invalid;
                        return;
                    }
                    else if (EmptyRecipient) // Recipient is missing
                    {
                        AddressStatus = AddressStatus.InvalidRecipient;
                        return;
                    }
                    else if (EmptySender) // Sender is missing
                    {
                        AddressStatus = AddressStatus.InvalidSender;
                        return;
                    }

                    SuggestedLeftMargin = TextToolboxOutput.AsObject[0]["suggested-left-margin"].AsInt;
                    // With both addresses present, the status depends only on the mask check
                    // already stored in CheckMaskOK: Valid if it passed, Relocated if not.
                    AddressStatus = CheckMaskOK ? AddressStatus.Valid : AddressStatus.Relocated;
                }
            }
        }

        /// <summary>
        /// True only when the key exists with value true, that is, when the value was actually read
        /// from the cache file.
        /// </summary>
        private bool IsPresent(Dictionary<string, bool> Cache, string Key)
        {
            return (Cache.TryGetValue(Key, out bool Result) && Result);
        }

        /// <summary>
        /// With no cache file, this returns an empty dictionary and leaves every field unchanged.
        /// Otherwise every key gets an entry, and each field takes its cached value or keeps its
        /// current one.
        /// </summary>
        private Dictionary<string, bool> LoadCache()
        {
            Dictionary<string, bool> Results = new Dictionary<string, bool>();

            if (File.Exists(CacheFile))
            {
                JSONNode Cache = JSONNode.Parse(File.ReadAllText(CacheFile));

                PageCount = (int)SafeNodeRead(Cache, new JSONNumber(PageCount), "PageCount", Results);
                CheckMaskOK = (bool)SafeNodeRead(Cache, new JSONBool(CheckMaskOK), "CheckMaskOK", Results);
                CheckMaskViolation = (string)SafeNodeRead(Cache, new JSONString(CheckMaskViolation), "CheckMaskViolation", Results);
                // AddressStatus alone falls back to None, not to its current value, because it is
                // parsed from the stored enum name.
                AddressStatus = SafeEnumNodeRead(Cache, AddressStatus.None, "AddressStatus", Results);
                CheckMaskOKAfter = (bool)SafeNodeRead(Cache, new JSONBool(CheckMaskOKAfter), "CheckMaskOKAfter", Results);
                CheckMaskViolationAfter = (string)SafeNodeRead(Cache, new JSONString(CheckMaskViolationAfter), "CheckMaskViolationAfter", Results);

                Sender = (string)SafeNodeRead(Cache, new JSONString(Sender), "Sender", Results);
                Recipient = (string)SafeNodeRead(Cache, new JSONString(Recipient), "Recipient", Results);
                // A missing array becomes a new empty JSONArray, so later code never gets null
                // coordinates from the cache.
                SenderLTRB = SafeNodeRead(Cache, new JSONArray(), "SenderLTRB", Results).AsArray;
                RecipientLTRB = SafeNodeRead(Cache, new JSONArray(), "RecipientLTRB", Results).AsArray;

                SecondChanceWithOCR = (bool)SafeNodeRead(Cache, new JSONBool(SecondChanceWithOCR), "SecondChanceWithOCR", Results);
            }

            return Results;
        }

        /// <summary>
        /// Overwrites the whole cache file with all current values. Keys and types must match what
        /// LoadCache reads.
        /// </summary>
        private void StoreCache()
        {
            JSONObject Cache = new JSONObject();
            
            Cache.Add("PageCount", new JSONNumber(PageCount));
            Cache.Add("CheckMaskOK", new JSONBool(CheckMaskOK));
            Cache.Add("CheckMaskViolation", new JSONString(CheckMaskViolation));
            // Stored as the enum name. SafeEnumNodeRead parses it back ignoring case.
            Cache.Add("AddressStatus", new JSONString(AddressStatus.ToString()));
            Cache.Add("CheckMaskOKAfter", new JSONBool(CheckMaskOKAfter));
            Cache.Add("CheckMaskViolationAfter", new JSONString(CheckMaskViolationAfter));

            Cache.Add("Sender", new JSONString(Sender));
            Cache.Add("Recipient", new JSONString(Recipient));
            Cache.Add("SenderLTRB", SenderLTRB);
            Cache.Add("RecipientLTRB", RecipientLTRB);

            Cache.Add("SecondChanceWithOCR", new JSONBool(SecondChanceWithOCR));

            System.IO.File.WriteAllText(CacheFile, Cache.ToString(2));
        }

        /// <summary>
        /// Records in Results whether the key was found, and returns either the stored node or the
        /// default. Dictionary.Add would throw if the same key were read twice into one dictionary.
        /// </summary>
        private JSONNode SafeNodeRead(JSONNode Node, JSONNode DefaultValue, string Key, Dictionary<string, bool> Results)
        {
            if (Node[Key] != null)
            {
                Results.Add(Key, true);
                return Node[Key];
            }

            Results.Add(Key, false);
            return DefaultValue;
        }

        private T SafeEnumNodeRead<T>(JSONNode Node, T DefaultValue, string Key, Dictionary<string, bool> Results) where T : struct, IConvertible
        {
            // The stored value counts as present only if it parses to a name of T. An unrecognised
            // name is recorded as false, and the default is returned.
            if (Node[Key] != null && Enum.TryParse((string)Node[Key], ignoreCase: true, out T Result))
            {
                Results.Add(Key, true);
                return Result;
            }

            Results.Add(Key, false);
            return DefaultValue;
        }
    }
}
