/*
 * Runs a colour-contrast check on the open Word document and lets the user jump to each reported
 * problem. CheckWCAG exports the document to a temporary PDF, runs the external PDF tool on it,
 * and parses the report into ColorContrastViolation items. When a known e-invoice format is in
 * effect, it also asks the tool for markup data and drops violations whose foreground colour that
 * format prescribes. The remaining items fill Issues, which the ListBox shows. Clicking an item
 * searches the page body, shapes, headers and footers for the flagged word, keeps the hit nearest
 * the reported position, and caches it until the next check. Both long operations are guarded by
 * interlocked flags, so a repeated click while one runs is ignored.
 */
using AddinRibbon.Utils;
using SydeRel.UA.WCAG;
using AddinRibbon.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Collections.ObjectModel;
using AddinRibbon.EInvoice;
using Microsoft.Office.Core;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.UA.ObjectInspector
{
    /// <summary>
    /// Interaction logic for ObjectInspectorControlWCAG.xaml
    /// </summary>
    public partial class ObjectInspectorControlWCAG : AddinRibbon.UA.ObjectInspectorControl
    {
        #region Properties

        /// <summary>
        /// Shown until Customize replaces it with the localized name.
        /// </summary>
        public override string ElementName { get; protected set; } = "Color Contrast";

        /// <summary>
        /// Bound to the NoIssues text visibility; it is only true after a check has finished with
        /// an empty Issues list.
        /// </summary>
        public bool DisplayNoIssues { get; private set; }

        /// <summary>
        /// The bracketed defaults stay in the bindings until Customize swaps in localized text and
        /// raises Notify.
        /// </summary>
        public string HardToReadText { get; private set; } = "[HardToReadText]";

        public string SelectInDocText { get; private set; } = "[SelectInDocText]";

        /// <summary>
        /// Copied into each violation's LocalizedPageText as it is added, so items already listed
        /// keep the text they were given.
        /// </summary>
        public string ItemPageText { get; private set; } = "[ItemPageText]";

        /// <summary>
        /// Cleared at the start of every check and refilled only with violations that survive the
        /// skip-colour filter.
        /// </summary>
        public ObservableCollection<ColorContrastViolation> Issues { get; } = new ObservableCollection<ColorContrastViolation>();

        /// <summary>
        /// Lets only the first Customize call force the button to the initial label, whatever
        /// Issues holds.
        /// </summary>
        private bool FirstCustomization = true;

        #endregion

        #region Construction

        public ObjectInspectorControlWCAG(Word.Document Document,
                                          PrimitiveWrapper<bool> ShouldShow,
                                          EInvoiceFormat? InvoiceFormat)
        {
            // The fields must be set before InitializeComponent, because the XAML bindings resolve
            // against this instance once DataContext is assigned.
            this.Document = Document;
            this.ShouldShow = ShouldShow;
            this.InvoiceFormat = InvoiceFormat;
            InitializeComponent();
            // The control is its own binding source, so Notify on these properties updates the
            // bound header, tooltip and visibility.
            DataContext = this;
        }
        #endregion

        #region IObjectInspectorControl Overrides

        public override void Customize(CustomResourceManager ResourceManager)
        {
            // Strings are read again on every call, so the pane can be re-localized at any time.
            ElementName = ResourceManager.GetString("OIC.WCAG.ElementName");
            CheckNow = ResourceManager.GetString("OIC.WCAG.CheckButtonLabel.CheckNow");
            Checking = ResourceManager.GetString("OIC.WCAG.CheckButtonLabel.Checking");
            CheckAgain = ResourceManager.GetString("OIC.WCAG.CheckButtonLabel.CheckAgain");
            LinkWCAG.Text = ResourceManager.GetString("OIC.WCAG.LinkWCAG");
            NoIssues.Text = ResourceManager.GetString("OIC.WCAG.NoIssues");
            // On later calls the label reflects whether results exist: "check again" when some
            // issues are listed, otherwise "check now".
            CheckLabel.Text = Issues.Any() ? CheckAgain : CheckNow;
            HardToReadText = ResourceManager.GetString("OIC.WCAG.HardToReadText");
            // Each bound string needs its own Notify, because these are plain properties and the
            // bindings would otherwise keep the placeholders.
            Notify(nameof(HardToReadText));
            ItemPageText = ResourceManager.GetString("OIC.WCAG.ItemPageText");
            Notify(nameof(ItemPageText));
            SelectInDocText = ResourceManager.GetString("OIC.WCAG.SelectInDocText");
            Notify(nameof(SelectInDocText));
            if (FirstCustomization)
            {
                CheckLabel.Text = CheckNow;
                FirstCustomization = false;
            }
        }

        public override bool Skip
        {
            get
            {
                // Value is read on every access, so a change made through the shared wrapper is
                // seen the next time Skip is queried.
                return !ShouldShow.Value;
            }
        }

        #endregion

        #region Utility Methods

        /// <summary>
        /// Original document.
        /// </summary>
        private Word.Document Document;
        /// <summary>
        /// Button label: "Check Now" (localized)
        /// </summary>
        private string CheckNow;
        /// <summary>
        /// Button label when check is running: "Checking" (localized)
        /// </summary>
        private string Checking;
        /// <summary>
        /// Button label when checked already: "Check Again" (localized)
        /// </summary>
        private string CheckAgain;
        /// <summary>
        /// Interlocked variable to stop double-clicks.
        /// </summary>
        private int InsideCheckWCAG = 0;
        /// <summary>
        /// Indicates that we may display certain content.
        /// </summary>
        private PrimitiveWrapper<bool> ShouldShow;
        /// <summary>
        /// Identifies the format used for the file we're authoring.
        /// </summary>
        private EInvoiceFormat? InvoiceFormat;



        /// <summary>
        /// Calls the WCAG utility to extract and analyze for any violations in the current document.
        /// </summary>
        private async void CheckWCAG()
        {
            // Sets the flag from 0 to 1 atomically. If it was already 1, a check is in progress
            // across an await, and this call returns without doing anything.
            if (Interlocked.CompareExchange(ref InsideCheckWCAG, 1, 0) != 0)
            {
                return;
            }
            try
            {
                CheckLabel.Text = Checking;
                // Cached navigation targets belong to the previous results, so they are dropped
                // together with the list.
                CachedResults.Clear();
                Issues.Clear();
                DisplayNoIssues = false;
                Notify(nameof(DisplayNoIssues));
                // Yields briefly so the dispatcher can paint the "checking" label before the
                // export blocks the UI thread.
                await Task.Delay(100);

                // Generate a temporal save target.
                var TempPath = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "Alvavex", "WordAnalysis");
                System.IO.Directory.CreateDirectory(TempPath);
                // A GUID file name keeps runs from overwriting each other's temporary PDF.
                TempPath = TempPath + Guid.NewGuid().ToString() + ".pdf";

                // Perform a temporary save.
                Document.ExportAsFixedFormat(TempPath,
                                             Word.WdExportFormat.wdExportFormatPDF,
                                             false,
                                             Word.WdExportOptimizeFor.wdExportOptimizeForOnScreen,
                                             Word.WdExportRange.wdExportAllDocument,
                                             1,
                                             1,
                                             Word.WdExportItem.wdExportDocumentContent,
                                             false,
                                             false,
                                             Word.WdExportCreateBookmarks.wdExportCreateNoBookmarks,
                                             false,
                                             true,
                                             false);

                // Retrieve information regarding the markup and apply to the color values before passing them along. 
                string WCAGReport = await GetWCAGReport(TempPath);
                // Parse can return null. In that case nothing is added, and the pane reports no
                // issues.
                var IssuesIterator = SydeRel.UA.WCAG.ColorContrastViolation.Parse(WCAGReport);

                if (IssuesIterator != null)
                {
                    // Stays empty unless a known format supplies colours, so by default every
                    // parsed violation is listed.
                    var SkipColors = new HashSet<int>();
                    if (InvoiceFormat != null)
                    {
                        // Formats missing from the map are logged but filter nothing.
                        if (EInvoiceWizardHelper.EInvoiceMap.ContainsKey(InvoiceFormat.Value))
                        {
                            // Process markup information only for known e-invoice formats.
                            var MarkupInfo = await GetMarkupInfo();
                            var Format = EInvoiceWizardHelper.EInvoiceMap[InvoiceFormat.Value];
                            SkipColors = ProcessColors(MarkupInfo, Format);
                        }
                        else
                        {
                            QuickLogger.LogWarning($"WCAG analysis : undefined document format {InvoiceFormat}.");
                        }
                    }
                    // Foreground is compared as an ARGB integer, so it matches the opaque values
                    // that ProcessColors builds.
                    foreach (var Item in IssuesIterator
                                        .Where((V) => !SkipColors.Contains((V.Foreground).ToArgb())))
                    {
                        Item.LocalizedPageText = ItemPageText;
                        Issues.Add(Item);
                    }
                }

                // Update state.
                Notify(nameof(Issues));
                // Focus goes to whichever part now holds the result, so keyboard and screen-reader
                // users land on it.
                DisplayNoIssues = !Issues.Any();
                Notify(nameof(DisplayNoIssues));

                if (DisplayNoIssues)
                {
                    NoIssues.Focus();
                }
                else
                {
                    ColorContrastExpander.Focus();
                }
            }
            catch (Exception e)
            {
                // Any failure in export, tool launch or parsing ends here, and the list stays as
                // far as it was filled.
                QuickLogger.LogError($"WCAG analysis : unexpected : {e}");
            }
            finally
            {
                // Always runs, so the button label and the reentrancy flag are restored even after
                // an exception.
                CheckLabel.Text = CheckAgain;
                InsideCheckWCAG = 0;
            }
        }

        /// <summary>
        /// Take a collection of markup information collected by the PDFBrewer, and a document format e.g. UBL, CII or XRechnung.
        /// 
        /// These will allow us to exclude elements that intentionally use ineligible colors such
        /// as sub-optimal colour contrast combinations deliberately defined in the specifications.
        /// </summary>
        /// <param name="MarkupInfo">An array of markup information gathered from the PDF document.</param>
        /// <param name="Format">Selected format in effect for the document.</param>
        /// <returns>
        /// A set of skipped color values as <c>ARGB</c> integers.
        /// </returns>
        private HashSet<int> ProcessColors(string MarkupInfo, string Format)
        {
            // Expects an object keyed by format name, whose SkipColors array holds entries with an
            // Items array of objects carrying a Foreground string such as "#777777".
            var Colors = new HashSet<int>();
            try
            {
                // Any parse failure or unexpected element type lands in the empty catch. The
                // colours gathered before it are still returned, and an empty set filters nothing.
                var MarkupNode = SimpleJSON.JSONNode.Parse(MarkupInfo);
                if (MarkupNode != null &&
                    MarkupNode.IsObject &&
                    MarkupNode.AsObject[Format].IsObject)
                {
                    var Target = MarkupNode.AsObject[Format].AsObject;
                    if (Target["SkipColors"].IsArray)
                    {
                        foreach (SimpleJSON.JSONObject Item in Target["SkipColors"].AsArray)
                        {
                            if (Item["Items"].IsArray)
                            {
                                foreach (SimpleJSON.JSONObject ArrayItem in Item["Items"].AsArray)
                                {
                                    string HexColor = (string)ArrayItem["Foreground"];
                                    if (HexColor != null &&
                                        HexColor.StartsWith("#") &&
                                        int.TryParse(HexColor.Replace("#", ""), System.Globalization.NumberStyles.HexNumber, System.Globalization.CultureInfo.InvariantCulture, out int ForeColorValue))
                                    {
                                        // Hex values carry no alpha, so full opacity is ORed in.
                                        // For example, "#777777" gives 0x777777, which becomes
                                        // 0xFF777777, or -8947849 as a signed int.
                                        Colors.Add(ForeColorValue | unchecked((int)0xFF000000));
                                    }
                                }
                            }
                        }
                    }
                }
            }
            catch
            {
            }

            return Colors;
        }

        /// <summary>
        /// Obtains the markup information from the PDFBrewer as a single string containing a JSON serialized array.
        /// </summary>
        /// <returns>String containing a JSON serialized array.</returns>
        private static Task<string> GetMarkupInfo()
        {
            // Wraps the process in a task: output lines are collected as they arrive, and the task
            // completes when the Exited event fires.
            TaskCompletionSource<string> TCS = new TaskCompletionSource<string>();

            StringBuilder CollectedResult = new StringBuilder();
            var BrewerProcess = new System.Diagnostics.Process()
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = Alvavex.Wrappers.AlvavexPdfBrewerApiLibrary.GetBrewerPath() + Alvavex.Wrappers.AlvavexPdfBrewerApiLibrary.ExeName,
                    Arguments = "-markinfo",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = System.Text.Encoding.UTF8
                },
                EnableRaisingEvents = true
            };

            // Null Data marks the end of the redirected stream, so only real lines are appended,
            // each with a line break restored.
            BrewerProcess.OutputDataReceived += (Sender, Args) =>
            {
                if (Args.Data != null)
                {
                    CollectedResult.AppendLine(Args.Data);
                }
            };
            // EnableRaisingEvents is required for this handler to fire. The process is disposed
            // here, after the result is set.
            BrewerProcess.Exited += (Sender, Args) =>
            {
                try
                {
                    BrewerProcess.WaitForExit();
                    TCS.SetResult(CollectedResult.ToString());
                }
                finally
                {
                    BrewerProcess.Dispose();
                }
            };

            // BeginOutputReadLine must follow Start, or asynchronous reading would have no stream
            // to attach to.
            BrewerProcess.Start();
            BrewerProcess.BeginOutputReadLine();

            return TCS.Task;
        }

        /// <summary>
        /// Creates a Task capable to return the value containing a WCAG report.
        /// </summary>
        /// <param name="QuickPDF">Path to PDF document source to analyze.</param>
        /// <returns>Tasks where the result of the analysis can be awaited.</returns>
        private static Task<string> GetWCAGReport(string QuickPDF)
        {
            // Same pattern as GetMarkupInfo, but the tool is given the PDF path, and the file is
            // removed when the process ends.
            TaskCompletionSource<string> TCS = new TaskCompletionSource<string>();

            StringBuilder CollectedResult = new StringBuilder();
            var BrewerProcess = new System.Diagnostics.Process()
            {
                StartInfo = new System.Diagnostics.ProcessStartInfo()
                {
                    FileName = Alvavex.Wrappers.AlvavexPdfBrewerApiLibrary.GetBrewerPath() + Alvavex.Wrappers.AlvavexPdfBrewerApiLibrary.ExeName,
                    Arguments = "-wcagpdf \"" + QuickPDF + "\"",
                    UseShellExecute = false,
                    RedirectStandardOutput = true,
                    StandardOutputEncoding = System.Text.Encoding.UTF8
                },
                EnableRaisingEvents = true
            };

            BrewerProcess.OutputDataReceived += (Sender, Args) =>
            {
                if (Args.Data != null)
                {
                    CollectedResult.AppendLine(Args.Data);
                }
            };
            BrewerProcess.Exited += (Sender, Args) =>
            {
                // Remove generated temporal document when done.
                try
                {
                    BrewerProcess.WaitForExit();
                    TCS.SetResult(CollectedResult.ToString());
                }
                finally
                {
                    BrewerProcess.Dispose();
                    // Deleting in the finally block ensures the temporary PDF is removed after the
                    // report is captured, even if setting the result throws.
                    if (System.IO.File.Exists(QuickPDF))
                    {
                        System.IO.File.Delete(QuickPDF);
                    }
                }
            };

            BrewerProcess.Start();
            BrewerProcess.BeginOutputReadLine();

            return TCS.Task;
        }

        /// <summary>
        /// Single instance click event handled on the 'Check Color Contrast' button.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Args"></param>
        private void CheckClick(object Sender, RoutedEventArgs Args)
        {
            // Not awaited; CheckWCAG handles its own errors and reentrancy.
            CheckWCAG();
        }
        /// <summary>
        /// When we find a match, select it in the document window.
        /// </summary>
        /// <param name="Match"></param>
        private void NavigateToMatch(FindMatch Match)
        {
            try
            {
                // GetClosestParagraph can yield null, which is cached and lands here as a no-op.
                if (Match == null)
                {
                    return;
                }
                // Header and footer hits, and paragraph fallbacks without a range, carry a page.
                // The view moves there first, because that text repeats on every page.
                if (Match.TargetPageAlternative != null)
                {
                    Document.ActiveWindow.Selection.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToFirst, Match.TargetPageAlternative);
                }
                if (Match.Source == null)
                {
                    return;
                }
                // The copy keeps the original search scope intact while its bounds are rewritten.
                Word.Range Target = Match.Source.Duplicate;   // Update selected range 
                // Word-level ranges from the find span the whole words of the hit. The raw start
                // and end offsets serve when those ranges are missing.
                if (Match.FirstRange != null && Match.LastRange != null)
                {
                    Target.Start = Match.FirstRange.Start;
                    Target.End = Match.LastRange.End;
                }
                else
                {
                    Target.Start = Match.RangeStart;
                    Target.End = Match.RangeEnd;
                }
                // Selection failures on stale or protected ranges are swallowed, so a click never
                // throws from here.
                Target.Select();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Cache used to avoid have to repeat a search previously done in the current document instance that
        /// returned successful.
        /// </summary>
        private Dictionary<ColorContrastViolation, FindMatch> CachedResults = new Dictionary<ColorContrastViolation, FindMatch>();
        /// <summary>
        /// Interlocked variable to stop double-clicks.
        /// </summary>
        private int InsideColorContrastClick = 0;

        /// <summary>
        /// Click event for individual <c>Color Contrast</c>. UI provides feedback on the exact area, line or
        /// shape where the issue was discovered.
        /// 
        /// This method takes some time to run and will block user interaction while it runs.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Args"></param>
        private void ColorContrastClick(object Sender, RoutedEventArgs Args)
        {
            if (Sender is Button B &&
                B.DataContext is ColorContrastViolation CCV)
            {
                // Navigation is synchronous, so this mainly blocks reentry from clicks queued
                // while Word is busy.
                if (Interlocked.CompareExchange(ref InsideColorContrastClick, 1, 0) != 0)
                {
                    return;
                }
                try
                {
                    Word.Range R = Document.Range(0, 0);

                    // Both found matches and paragraph fallbacks are cached, so a second click on
                    // an item never searches again.
                    if (CachedResults.TryGetValue(CCV, out FindMatch CachedMatch))
                    {
                        // Cached.
                        NavigateToMatch(CachedMatch);
                        return;
                    }

                    // Go to page.
                    Word.Range Curr = R.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToFirst, CCV.Page);

                    // If not found, look everywhere,
                    FindMatch FinalMatch = null;
                    // The search starts at the top of the violation's page. FindInRange keeps only
                    // hits on that page.
                    var CandidateMatches = FindInRange(CCV, Curr);
                    if (CandidateMatches.Any())
                    {
                        // Hits are ranked by straight-line distance in points between each hit and
                        // the centre of the reported bounding box.
                        var First = CandidateMatches.OrderBy((M) => (M.Position - CCV.BoundingBoxCenter).Length).First();
                        // The nearest body hit is accepted only if IsClose passes with a tolerance
                        // of 5. Otherwise it stays a candidate alongside shape hits.
                        if (CCV.IsClose(First.Position, 5))
                        {
                            // Success.
                            FinalMatch = First;
                        }
                        else
                        {
                            // Discard.
                            FinalMatch = null;
                            CandidateMatches.AddRange(CheckShapes(CCV));
                        }
                    }
                    else
                    {
                        CandidateMatches.AddRange(CheckShapes(CCV));
                    }

                    // Header and footer text is searched only when no body hit was close enough,
                    // because these ranges are not part of the main story.
                    if (FinalMatch == null)
                    {
                        // Check headers.
                        var Sections = Curr.Sections;
                        if (Sections != null)
                        {
                            foreach (Word.Section Section in Sections)
                            {
                                var Hs = Section.Headers;
                                if (Hs != null)
                                {
                                    foreach (Word.HeaderFooter H in Hs)
                                    {
                                        CandidateMatches.AddRange(FindInRange(CCV, H.Range, true));
                                    }
                                }
                                var Fs = Section.Footers;
                                if (Fs != null)
                                {
                                    foreach (Word.HeaderFooter F in Fs)
                                    {
                                        CandidateMatches.AddRange(FindInRange(CCV, F.Range, true));
                                    }
                                }
                            }
                        }
                    }

                    // Without a close match, the nearest candidate from the body, shapes, headers
                    // or footers wins, even if it is far away.
                    if (FinalMatch == null &&
                        CandidateMatches.Any())
                    {
                        FinalMatch = CandidateMatches.OrderBy((M) => (M.Position - CCV.BoundingBoxCenter).Length).First();
                    }

                    if (FinalMatch != null)
                    {
                        CachedResults.Add(CCV, FinalMatch);
                        NavigateToMatch(FinalMatch);
                    }
                    else
                    {
                        // Add a new CachedResults item so we don't search next time this element is clicked.
                        var Closest = GetClosestParagraph(CCV);
                        CachedResults.Add(CCV, Closest);
                        NavigateToMatch(Closest);
                    }
                }
                finally
                {
                    InsideColorContrastClick = 0;
                }
            }
        }

        private FindMatch GetClosestParagraph(ColorContrastViolation CCV)
        {
            FindMatch Result = null;

            try
            {
                // Walks paragraphs forward from the top of the page and stops as soon as the
                // distance to the target grows. For example, distances of 300, 120, 40 and then 90
                // stop the walk at the paragraph at 40.
                var Curr = Document.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToFirst, CCV.Page);
                var TargetPosition = CCV.BoundingBoxCenter;
                // Starting at MaxValue means the first following paragraph is always accepted.
                var BestDistance = Double.MaxValue;

                while (Curr != null)
                {
                    var Next = Curr.Next(Word.WdUnits.wdParagraph);
                    if (Next == null)
                    {
                        break;
                    }

                    var HorPos = (int)Next.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage];
                    var VerPos = (int)Next.Information[Word.WdInformation.wdVerticalPositionRelativeToPage];

                    var Distance = (TargetPosition - new Point(HorPos, VerPos)).Length;
                    if (Distance < BestDistance)
                    {
                        BestDistance = Distance;
                    }
                    else
                    {
                        // Curr still holds the last paragraph that came closer, which becomes the
                        // result.
                        break;
                    }
                    Curr = Next;
                }

                if (Curr == null)
                {
                    Result = new FindMatch()
                    {
                        TargetPageAlternative = CCV.Page
                    };
                }
                else
                {
                    Result = new FindMatch()
                    {
                        Source = Curr,
                        FirstRange = Curr,
                        LastRange = Curr
                    };
                }
            }
            catch (Exception e)
            {
                // Errors leave Result null, and NavigateToMatch then does nothing.
                QuickLogger.LogError($"WCAG analysis : unexpected : {e}");
            }

            return Result;
        }

        /// <summary>
        /// We search the shapes. These may have text inside.
        /// </summary>
        /// <param name="CCV"></param>
        /// <returns></returns>
        private List<FindMatch> CheckShapes(ColorContrastViolation CCV)
        {
            var Results = new List<FindMatch>();

            // Only shapes with text frames that report text are searched. Others are skipped
            // without touching TextRange.
            foreach (Word.Shape Shape in Document.Shapes)
            {
                var TF = Shape.TextFrame;
                if (TF != null &&
                    TF.HasText == (int)MsoTriState.msoTrue &&
                    TF.TextRange != null)
                {
                    Results.AddRange(FindInRange(CCV, TF.TextRange));
                }
            }

            return Results;
        }


        /// <summary>
        /// Given a Word Range, search for ColorContrast Word/Term in the given range. Return all possibilities besides
        /// also attempting to locate them closest to the given position within the given page.
        /// 
        /// If searching within headers or footers, there may not be a page constraint, so in that case, set <c>IgnorePage = true</c>.
        /// </summary>
        /// <param name="Range">Designates the area where we search.</param>
        /// <param name="IgnorePage">Allows search in areas where this will always fail such as headers and footers.</param>
        /// <returns></returns>
        private List<FindMatch> FindInRange(ColorContrastViolation CCV, Word.Range Range, bool IgnorePage = false)
        {
            var Results = new List<FindMatch>();
            int TargetPage = 0;

            // Executing Find moves Range onto each hit, so this copy keeps the original scope for
            // use as the match's Source.
            var R = Range.Duplicate;
            var F = Range.Find;
            F.Wrap = Word.WdFindWrap.wdFindStop;
            F.Forward = true;
            F.Text = CCV.Word;
            F.Execute();

            // TargetPage starts at 0 so the first hit is always examined. Once a hit lies past the
            // violation's page, the loop ends after one more Execute. For example, on page 3, hits
            // on pages 2, 3, 3 and 4 yield the two page-3 matches.
            while (F.Found && (IgnorePage || TargetPage <= CCV.Page))
            {
                // The page of the active end decides where the hit sits.
                TargetPage = (int)Range.Information[Word.WdInformation.wdActiveEndPageNumber];
                if (IgnorePage || TargetPage == CCV.Page)
                {
                    var Match = new FindMatch()
                    {
                        Source = R,
                        RangeStart = Range.Start,
                        RangeEnd = Range.End,
                        Position = new Point((int)Range.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage],
                                             (int)Range.Information[Word.WdInformation.wdVerticalPositionRelativeToPage])
                    };
                    // Header and footer hits report no page of their own, so the violation's page
                    // is stored for NavigateToMatch to jump to first.
                    if (IgnorePage)
                    {
                        Match.TargetPageAlternative = CCV.Page;
                    }
                    if (Range.Words != null)
                    {
                        Match.FirstRange = Range.Words.First.Duplicate;
                        Match.LastRange = Range.Words.Last.Duplicate;
                    }
                    Results.Add(Match);
                }
                F.Execute();
            }

            return Results;
        }

        /// <summary>
        /// Needed workaround to avoid clicking on the scroll viewer to grant the element scollable through the mouse wheel.
        /// </summary>
        /// <see cref="https://stackoverflow.com/questions/1622566/mousewheel-scrolling-in-a-wpf-listbox-is-not-allowed-unless-it-has-focus"/>
        /// <param name="Sender"></param>
        /// <param name="Args"></param>
        private void ListPreviewMouseWheel(object Sender, MouseWheelEventArgs Args)
        {
            if (Args.Handled)
            {
                return;
            }
            // The original event is marked handled so the ListBox's own scroller does not consume
            // it. A copy is then raised on the parent so the outer pane scrolls.
            Args.Handled = true;
            Control Ctl = (Control)Sender;
            var EventArg = new MouseWheelEventArgs(Args.MouseDevice, Args.Timestamp, Args.Delta);
            EventArg.RoutedEvent = UIElement.MouseWheelEvent;
            EventArg.Source = Sender;
            UIElement Parent = Ctl.Parent as UIElement;
            Parent.RaiseEvent(EventArg);
        }

        private void ListSelectionChanged(object Sender, SelectionChangedEventArgs Args)
        {
            // Clearing the selection keeps items from staying highlighted, since the buttons
            // inside them do the work. The nested SelectionChanged this raises finds nothing
            // selected and changes nothing.
            List.SelectedItem = null;
        }

        /// <summary>
        /// This button links to the appropriate WCAG (A and AA) guidelines.
        /// </summary>
        /// <param name="Sender"></param>
        /// <param name="Args"></param>
        private void LinkWCAGClick(object Sender, RoutedEventArgs Args)
        {
            // Opens the page with the system's default handler for the address.
            System.Diagnostics.Process.Start("https://www.w3.org/TR/WCAG21/#minimum-contrast");
        }

        /// <summary>
        /// Works around a Focus bug for TabItems when they're inside a TabControl.
        /// </summary>
        /// <see cref="https://github.com/dotnet/wpf/issues/2388"/>
        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            // Puts keyboard focus on the check button as soon as the pane loads.
            CheckButton.Focus();
        }
        #endregion
    }
}
