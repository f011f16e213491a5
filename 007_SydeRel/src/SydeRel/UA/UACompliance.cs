/*
 * Scans a Word document for accessibility findings and returns one inspector page per finding. It
 * looks for form fields that need alternative text, tables without header styling, pictures and
 * charts without alternative text, hyperlinks without display text, and jumps in heading levels,
 * and it also builds a review page for title and language. Each public method returns its own new
 * list, and the methods share no state with one another. Every page is created inside
 * Dispatcher.Invoke, which runs synchronously, so a list is complete when its method returns. The
 * scans are not read-only. VerifyHyperlinks can rewrite a link's display text, and the callbacks
 * given to the review page write document properties and the ComplementaryInformation JSON.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using AddinRibbon;
using AddinRibbon.UA;
using AddinRibbon.Utils;
using SydeRel.FormFields;
using SydeRel.UA.ObjectInspector;
using SydeRel.Utils;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.Word;
using SimpleJSON;
using static AddinRibbon.Utils.RibbonUtils;

namespace SydeRel.UA
{
    public static class UACompliance
    {
        /// <summary>
        /// Returns a page for each element from FormControl.CollectFormFieldElements whose
        /// NeedsAltText is set, and skips the others; RTFOrCompatibilityMode is passed through
        /// unchanged to that collector.
        /// </summary>
        public static IEnumerable<ObjectInspectorControl> VerifyFormFields(System.Windows.Threading.Dispatcher Dispatcher, Document Document, bool RTFOrCompatibilityMode)
        {
            List<ObjectInspectorControl> Pages = new List<ObjectInspectorControl>();
            foreach (var Element in FormControl.CollectFormFieldElements(Document, RTFOrCompatibilityMode))
            {
                if (Element.NeedsAltText)
                {
                    // Invoke blocks until the delegate has run on the dispatcher's thread, so each
                    // page exists and is in Pages before the loop moves on; Pages is only changed
                    // inside these callbacks.
                    Dispatcher.Invoke(new Action(() =>
                    {
                        Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlFormField(Element, State =>
                        {
                            // ToggleFormsDesign flips the mode rather than setting it, so the call
                            // is made only when the current state differs from the requested one;
                            // calling it unconditionally would turn design mode off when the page
                            // asks for it on.
                            if (Document.FormsDesign != State) Document.ToggleFormsDesign();
                        }
                        ));
                    }));
                }
            }
            return Pages;
        }

        /// <summary>
        /// Inspects every top-level table in the document, with nested tables reached through
        /// InspectTable's recursion, and collects the pages for tables whose header styling is
        /// judged insufficient.
        /// </summary>
        public static IEnumerable<ObjectInspectorControl> VerifyTables(System.Windows.Threading.Dispatcher Dispatcher, Document Document, Window Window)
        {
            List<ObjectInspectorControl> Pages = new List<ObjectInspectorControl>();
            foreach (Table Table in Document.Tables)
            {
                InspectTable(Dispatcher, Document, Window, Pages, Table);
            }
            return Pages;
        }
        /// <summary>
        /// Adds a page to Pages when Table lacks usable header styling and then recurses into its
        /// nested tables, appending their pages to the same list. Any exception is caught and
        /// logged. That stops this table and its nested tables but not the caller's remaining
        /// tables.
        /// </summary>
        private static void InspectTable(System.Windows.Threading.Dispatcher Dispatcher, Document Document, Window Window, List<ObjectInspectorControl> Pages, Table Table)
        {
            try
            {
                string ControlTag;
                // A table whose range yields a tag from GetTag is not judged here, but its nested
                // tables are still inspected below.
                if (!ALVAVEXContentControlUtils.GetTag(Table.Range, out ControlTag))
                {
                    var Head = Table.ApplyStyleHeadingRows;
                    var First = Table.ApplyStyleFirstColumn;
                    // A single column styled only as a first column, or a single row styled only
                    // as a header row, leaves the data cells without a matching header on the
                    // other axis.
                    var Horiz = Table.Columns.Count == 1 && First;
                    var Vert = Table.Rows.Count == 1 && Head;
                    // Example: a 3×4 table with neither header rows nor first column applied is
                    // flagged, and so is a 1-column table with First set, even when Head is also
                    // set. A 3×4 table with header rows alone is not flagged.
                    if ((!Head && !First) || Horiz || Vert)
                    {
                        Dispatcher.Invoke(new Action(() =>
                        {

                            // The final argument lets the page scroll the table's range into view
                            // in the given window; the window handle and the visible table-style
                            // command are also handed to the page.
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlTable(Window.Hwnd, Table, Document.CommandBars.GetVisibleMso(MultilingualStrings.MSO_BTN_TABLE_STYLE_FROMSTYLE), () => Window.ScrollIntoView(Table.Range)));
                        }));
                    }
                }
                // The property is read into an object and cast with as, so anything that is not a
                // Tables collection yields null and the recursion is skipped.
                object NestedTablesValue = Table.Tables;
                var Tables = NestedTablesValue as Tables;
                if (Tables != null)
                    foreach (Table Nested in Tables)
                    {
                        InspectTable(Dispatcher, Document, Window, Pages, Nested);
                    }
            }
            catch (System.Exception X)
            {
                // Only the message is logged; the table is dropped from the result rather than
                // aborting the whole scan.
                QuickLogger.LogError(MultilingualStrings.TL_FAULT + X.Message);
            }
        }

        /// <summary>
        /// Combines both kinds of image findings in one list: inline shapes first, then floating
        /// shapes in the order Document.Shapes returns them.
        /// </summary>
        public static IEnumerable<ObjectInspectorControl> VerifyImages(System.Windows.Threading.Dispatcher Dispatcher, Document Document, Window Window)
        {
            List<ObjectInspectorControl> Pages = new List<ObjectInspectorControl>();
            ProcessInlineShapes(Dispatcher, Pages, Document);
            ProcessShapes(Dispatcher, Pages, Document, Window);
            return Pages;
        }

        private static void ProcessInlineShapes(System.Windows.Threading.Dispatcher Dispatcher, List<ObjectInspectorControl> Pages, Document Document)
        {
            // Reports InlineShape when it is not marked decorative and has no non-blank
            // alternative text; IsChart selects a chart page instead of an image page.
            void InlineShapeAltTextCheck(InlineShape InlineShape, bool IsChart = false)
            {
                bool HasDecorativeSetting = false;
                try
                {
                    // If the decorative flag cannot be read, the exception is swallowed and the
                    // shape counts as not decorative, so a missing alternative text is still
                    // reported.
                    HasDecorativeSetting = PInvokeInterop.GetDecorative(InlineShape);
                }
                catch { }

                // Whitespace-only alternative text counts as missing, just like null or empty.
                if (!HasDecorativeSetting && string.IsNullOrWhiteSpace(InlineShape.AlternativeText))
                {
                    Dispatcher.Invoke(new Action(() =>
                    {

                        if (IsChart)
                        {
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlChart(InlineShape));
                        }
                        else
                        {
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlImage(InlineShape));
                        }
                    }));
                }
            }

            // Pictures, charts and diagrams are checked, along with embedded OLE objects of the
            // Excel chart class. Every other inline shape type falls to the default case and is
            // ignored.
            foreach (InlineShape InlineShape in Document.InlineShapes)
            {
                switch (InlineShape.Type)
                {
                    case WdInlineShapeType.wdInlineShapePicture:
                        {
                            InlineShapeAltTextCheck(InlineShape);
                            break;
                        }
                    case WdInlineShapeType.wdInlineShapeEmbeddedOLEObject:
                        {
                            // An embedded Excel chart is checked with the image page, not the
                            // chart page, because IsChart is left at its default here.
                            if (InlineShape.OLEFormat.ClassType == MultilingualStrings.OLE_EXCEL_CHART_CLASS)
                            {
                                InlineShapeAltTextCheck(InlineShape);
                            }
                            break;
                        }
                    case WdInlineShapeType.wdInlineShapeChart:
                        {
                            InlineShapeAltTextCheck(InlineShape, IsChart: true);
                            break;
                        }
                    case WdInlineShapeType.wdInlineShapeDiagram:
                        {
                            InlineShapeAltTextCheck(InlineShape, IsChart: true);
                            break;
                        }
                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Builds a single review page for language, multilingual status and title. All Word access
        /// and the page creation run inside one Invoke, and the returned list holds exactly that
        /// one page. The callbacks handed to the page change the document and
        /// ComplementaryInformation when the page calls them, not during this method.
        /// </summary>
        public static IEnumerable<ObjectInspectorControl> PrepareReview(System.Windows.Threading.Dispatcher Dispatcher, Application Application, Document Document, JSONObject ComplementaryInformation)
        {
            var Pages = new List<ObjectInspectorControl>();
            Dispatcher.Invoke(new Action(() =>
            {
                List<Language> Languages = new List<Language>();
                // Every WdLanguageID value is tried as an LCID; values that GetCultureInfo rejects
                // throw and are skipped, so the list holds only values .NET knows as cultures.
                foreach (WdLanguageID Lang in Enum.GetValues(typeof(WdLanguageID)))
                {
                    try
                    {
                        CultureInfo Culture = CultureInfo.GetCultureInfo((int)Lang);
                        Languages.Add(new Language() { Culture = Culture });
                    }
                    catch
                    {

                    }
                }
                // The sort uses Language.Name, giving the page an alphabetical list.
                Languages.Sort((A, B) => A.Name.CompareTo(B.Name));

                // The document language is chosen in order: the stored custom LCID property, then
                // the language of the document content, then the application's language, and
                // finally German with a logged warning.
                WdLanguageID DocLang = WdLanguageID.wdGerman;
                bool DocLangFound = false;
                dynamic CustomLanguageId = CustomProperties.Get(Document, MultilingualStrings.ALVAVEX_FASTLINK_KEY_DOC_LCID);
                if (CustomLanguageId != null)
                {
                    // The stored value is accepted only when it names a defined WdLanguageID
                    // member; any other number falls through to the content language.
                    if (Enum.IsDefined(typeof(WdLanguageID), (WdLanguageID)CustomLanguageId))
                    {
                        DocLang = (WdLanguageID)CustomLanguageId;
                        DocLangFound = true;
                    }
                }

                // A defined enum value is required at each step; when neither the content nor the
                // application language is defined, DocLang is reset to German.
                if (!DocLangFound)
                {
                    DocLang = Document.Content.LanguageID;
                    if (!Enum.IsDefined(typeof(WdLanguageID), DocLang))
                    {
                        DocLang = (WdLanguageID)Document.Application.Language;
                        if (!Enum.IsDefined(typeof(WdLanguageID), DocLang))
                        {
                            QuickLogger.LogWarning(MultilingualStrings.TL_DOCLANG_NOTSET);
                            DocLang = WdLanguageID.wdGerman;
                        }
                    }

                }


                dynamic DocProps = Document.BuiltInDocumentProperties;
                // The preselected language comes from Find, which returns null when the chosen
                // LCID had no culture in Languages. The multilingual flag becomes null when the
                // stored property is absent or not a bool.
                Pages.Add(new ObjectInspectorControlReview(
                    Languages,
                    CustomProperties.Get(Document, MultilingualStrings.ALVAVEX_FASTLINK_KEY_DOC_IS_MULTILINGUAL_DOCUMENT) as bool?,
                    Languages.Find(L => L.Culture.LCID == (int)DocLang),
                    Title => DocProps[WdBuiltInProperty.wdPropertyTitle].Value = Title,
                    (string)DocProps[WdBuiltInProperty.wdPropertyTitle].Value,
                    Language =>
                    {
                        // Choosing a language records its culture name in the JSON and persists
                        // its LCID as a numeric custom property, which is the first source read by
                        // the fallback chain above on the next review.
                        ComplementaryInformation[MultilingualStrings.ALVAVEX_KEY_LANGUAGE] = Language.Culture.Name;
                        CustomProperties.Set(Document, MultilingualStrings.ALVAVEX_FASTLINK_KEY_DOC_LCID, MsoDocProperties.msoPropertyTypeNumber, Language.Culture.LCID);
                    },
                    RemoveOtherLanguages =>
                    {
                        // The JSON flag is written only when the value is true, so a false choice
                        // leaves any earlier JSON value in place; the custom property is always
                        // written with the chosen value.
                        if (RemoveOtherLanguages)
                        {
                            ComplementaryInformation[MultilingualStrings.ALVAVEX_KEY_MULTILINGUAL] = true;
                        }
                        CustomProperties.Set(Document, MultilingualStrings.ALVAVEX_FASTLINK_KEY_DOC_IS_MULTILINGUAL_DOCUMENT, MsoDocProperties.msoPropertyTypeBoolean, RemoveOtherLanguages);
                    },
                    () => HasMixedLanguages(Application, Document)));
            }));
            return Pages;
        }
        /// <summary>
        /// Opens the document through a wrapper and returns the distinct cultures named by run
        /// language settings; the using block disposes the wrapper even on failure. For each run,
        /// w:val is read first and the East Asian value is used only when w:val is absent. Any
        /// other failure is logged and whatever was collected so far is returned, possibly an empty
        /// set.
        /// </summary>
        private static HashSet<CultureInfo> HasMixedLanguages(Application Application, Document Document)
        {
            var Result = new HashSet<CultureInfo>();
            using (var WordDocument = new WordprocessingDocumentWrapper(Application, Document))
            {
                try
                {
                    // Only runs with non-empty text and a language element are returned, so the
                    // null checks on RunProperties and Languages below are already satisfied.
                    var Runs = OpenXMLProcessor.GetRunsFiltered(WordDocument, Run => !String.IsNullOrEmpty(Run.InnerText) && Run.RunProperties != null && Run.RunProperties.Languages != null);
                    if (Runs != null)
                    {
                        foreach (var Run in Runs)
                        {
                            try
                            {
                                // The HashSet removes repeats, so a document with a thousand runs
                                // in two languages yields a set of two cultures.
                                if (Run.RunProperties.Languages.Val != null)
                                {
                                    Result.Add(CultureInfo.GetCultureInfo(Run.RunProperties.Languages.Val.ToString()));
                                }
                                else if (Run.RunProperties.Languages.EastAsia != null)
                                {
                                    Result.Add(CultureInfo.GetCultureInfo(Run.RunProperties.Languages.EastAsia.ToString()));
                                }
                            }
                            catch (CultureNotFoundException)
                            {
                                // A language tag that names no culture is left out; the other
                                // runs are still read.
                            }
                        }
                    }
                }
                catch (Exception X)
                {
                    // The full exception text goes into the log format string, not just its
                    // message.
                    QuickLogger.LogError(string.Format(MultilingualStrings.TL_MULTILINGUAL_CHECK_FAIL, X));
                }
            }
            return Result;
        }

        /// <summary>
        /// Reports floating shapes without alternative text; unlike inline shapes, these pages get
        /// a callback that scrolls the shape into view.
        /// </summary>
        private static void ProcessShapes(System.Windows.Threading.Dispatcher Dispatcher, List<ObjectInspectorControl> Pages, Document Document, Window Window)
        {
            void ShapeAltTextCheck(Shape Shape, bool IsChart = false)
            {
                bool HasDecorativeSetting = false;
                try
                {
                    HasDecorativeSetting = PInvokeInterop.GetDecorative(Shape);
                }
                catch
                {
                    // When the decorative flag cannot be read, the shape counts as not decorative,
                    // as an inline shape does, so a missing alternative text is still reported.
                    HasDecorativeSetting = false;
                }

                if (!HasDecorativeSetting && string.IsNullOrWhiteSpace(Shape.AlternativeText))
                {
                    Dispatcher.Invoke(new Action(() =>
                    {

                        if (IsChart)
                        {
                            // The scroll callback captures Shape and Window, so the page can bring
                            // that shape into view later.
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlChart(Shape, () => Window.ScrollIntoView(Shape)));
                        }
                        else
                        {
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlImage(Shape, () => Window.ScrollIntoView(Shape)));
                        }
                    }));
                }
            }

            foreach (Shape Shape in Document.Shapes)
            {
                switch (Shape.Type)
                {
                    // Charts and diagrams get a chart page; the shape types in the next group get
                    // an image page.
                    case Microsoft.Office.Core.MsoShapeType.msoChart:
                    case Microsoft.Office.Core.MsoShapeType.msoDiagram:
                        {
                            ShapeAltTextCheck(Shape, IsChart: true);
                            break;
                        }
                    case Microsoft.Office.Core.MsoShapeType.msoAutoShape:
                    case Microsoft.Office.Core.MsoShapeType.msoLine:
                    case Microsoft.Office.Core.MsoShapeType.msoPicture:
                    case Microsoft.Office.Core.MsoShapeType.msoInkComment:
                    case Microsoft.Office.Core.MsoShapeType.msoGraphic:
                        {
                            ShapeAltTextCheck(Shape);
                            break;
                        }
                    // As with inline shapes, only embedded objects of the Excel chart class are
                    // checked, and they get an image page.
                    case Microsoft.Office.Core.MsoShapeType.msoEmbeddedOLEObject:
                        {
                            if (Shape.OLEFormat.ClassType == MultilingualStrings.OLE_EXCEL_CHART_CLASS)
                            {
                                ShapeAltTextCheck(Shape);
                            }
                            break;
                        }
                    // A text box is not checked itself. Pictures inline in its text are checked
                    // instead, and their pages have no scroll callback.
                    case Microsoft.Office.Core.MsoShapeType.msoTextBox:
                        if (Shape.TextFrame != null)
                        {
                            if (Shape.TextFrame.TextRange != null)
                            {
                                foreach (InlineShape InlineShape in Shape.TextFrame.TextRange.InlineShapes)
                                {
                                    if (InlineShape.Type == WdInlineShapeType.wdInlineShapePicture && !GetDecorativeOrFalse(InlineShape) && string.IsNullOrWhiteSpace(InlineShape.AlternativeText))
                                    {
                                        Dispatcher.Invoke(new Action(() =>
                                        {
                                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlImage(InlineShape));
                                        }));
                                    }
                                }
                            }
                        }


                        break;
                    default:
                        {
                            break;
                        }
                }
            }
        }

        /// <summary>
        /// Reads the decorative flag and treats any failure as not decorative, so the check goes on
        /// and reports missing alternative text.
        /// </summary>
        private static bool GetDecorativeOrFalse(InlineShape InlineShape)
        {
            try
            {
                return PInvokeInterop.GetDecorative(InlineShape);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Goes over links that have an address but blank display text. A well-formed address with
        /// readable range text is fixed in place by copying that text into TextToDisplay, and no
        /// page is created. Any other such link gets a page, and links with display text are
        /// skipped.
        /// </summary>
        public static IEnumerable<ObjectInspectorControl> VerifyHyperlinks(System.Windows.Threading.Dispatcher Dispatcher, Document Document)
        {
            List<ObjectInspectorControl> Pages = new List<ObjectInspectorControl>();
            foreach (Hyperlink Link in Document.Hyperlinks)
            {
                string Url = Link.Address;
                if (!string.IsNullOrWhiteSpace(Url) && string.IsNullOrWhiteSpace(Link.TextToDisplay))
                {
                    var LinkedRange = Link.Range;
                    // RelativeOrAbsolute accepts both forms, so a relative link such as a file
                    // name still qualifies for the in-place fix.
                    if (Uri.IsWellFormedUriString(Url, UriKind.RelativeOrAbsolute) && LinkedRange != null && LinkedRange.Text != null)
                    {
                        try
                        {
                            Link.TextToDisplay = LinkedRange.Text;
                        }
                        catch (Exception X)
                        {
                            // A failed assignment is only logged; that link gets no page.
                            QuickLogger.LogWarning(string.Format(MultilingualStrings.TL_UNABLE_TO_APPLY_INLINEDISPLAY, Link.Range.Text, X));
                        }
                    }
                    else
                    {
                        // This branch covers a malformed address or a range without text; the page
                        // receives the Link object itself.
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlHyperlink(Link));
                        }));
                    }
                }
            }
            return Pages;
        }


        /// <summary>
        /// Walks the headings Word finds with GoTo and stops at the first level jump, returning at
        /// most one page. HasHeadings tells the caller whether any paragraph above body text level
        /// was seen.
        /// </summary>
        public static List<ObjectInspectorControl> VerifyHeadlinesFastTrack(System.Windows.Threading.Dispatcher Dispatcher, Document Document, Action ActivateOutlineView, out bool HasHeadings)
        {
            HasHeadings = false;
            List<ObjectInspectorControl> Pages = new List<ObjectInspectorControl>();
            object unitHeading = Microsoft.Office.Interop.Word.WdGoToItem.wdGoToHeading;
            object nextHeading = Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToFirst;
            // If GoTo finds no first heading, the method returns an empty list with HasHeadings
            // still false.
            Range headerFind = Document.Range().GoTo(ref unitHeading, ref nextHeading);
            if (headerFind == null) return Pages;
            int level_before = 0;
            int firstHeaderStart;
            do
            {
                if (headerFind == null) return Pages;
                // The start is stored on every pass, so the loop condition ends the walk when GoTo
                // next returns a range that starts at the current heading, meaning it did not
                // advance.
                firstHeaderStart = headerFind.Start;
                int currentOutlineLevel = (int)headerFind.Paragraphs[1].OutlineLevel;

                if (!HasHeadings && currentOutlineLevel != (int)WdOutlineLevel.wdOutlineLevelBodyText)
                {
                    HasHeadings = true;
                }

                // A heading may go at most one level deeper than the last heading. Since
                // level_before starts at 0, a first heading at level 2 is flagged (2 > 1). In the
                // sequence 1, 2, 4, the 4 is flagged (4 > 3). Going back up, such as 3 then 1, is
                // always allowed.
                if (currentOutlineLevel > level_before + 1 && currentOutlineLevel != (int)WdOutlineLevel.wdOutlineLevelBodyText)
                {
                    string Feedback;
                    var FaultyRange = headerFind.Paragraphs[1].Range;
                    if (FaultyRange != null)
                    {
                        Feedback = null;
                        if (FaultyRange.Text != null)
                        {
                            Feedback = string.Format(MultilingualStrings.TL_HEADING_HIERACHY, RibbonUtils.Truncate(FaultyRange.Text, 16), currentOutlineLevel);
                        }
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlHeadings(FaultyRange, Feedback, ActivateOutlineView));
                        }));
                        // Only the first jump is reported; the break ends the walk, and
                        // HasHeadings is already true because a jump needs a non-body level.
                        break;
                    }
                }

                // Body text does not change the level the next heading is compared with.
                if (currentOutlineLevel != (int)WdOutlineLevel.wdOutlineLevelBodyText)
                    level_before = currentOutlineLevel;
            }
            while ((headerFind = headerFind.GoTo(Microsoft.Office.Interop.Word.WdGoToItem.wdGoToHeading, Microsoft.Office.Interop.Word.WdGoToDirection.wdGoToNext)).Start != firstHeaderStart);
            return Pages;
        }
        /// <summary>
        /// Runs the GoTo-based walk first and returns its result whenever that walk saw a heading,
        /// even when it found no jump. Otherwise it checks every paragraph with the same rule, and
        /// when none is above body text level it adds a no-headings page.
        /// </summary>
        public static List<ObjectInspectorControl> VerifyHeadlines(System.Windows.Threading.Dispatcher Dispatcher, Document Document, Action ActivateOutlineView)
        {
            bool HasHeadings;

            var Pages = VerifyHeadlinesFastTrack(Dispatcher, Document, ActivateOutlineView, out HasHeadings);
            // When headings were found, an empty list means the heading order passed the check.
            if (HasHeadings) return Pages;

            Paragraphs CurrentDocumentParagraphs = Document.Paragraphs;

            //inspect heading order
            int level_before = 0;

            // Same rule as the GoTo walk: level_before starts at 0, only non-body paragraphs
            // update it, and the first jump ends the loop.
            foreach (Paragraph P in CurrentDocumentParagraphs)
            {
                int currentOutlineLevel = (int)P.OutlineLevel;

                if (!HasHeadings && currentOutlineLevel != (int)WdOutlineLevel.wdOutlineLevelBodyText)
                {
                    HasHeadings = true;
                }

                if (currentOutlineLevel > level_before + 1 && currentOutlineLevel != (int)WdOutlineLevel.wdOutlineLevelBodyText)
                {
                    string Feedback;
                    var FaultyRange = P.Range;
                    if (FaultyRange != null)
                    {
                        Feedback = null;
                        if (FaultyRange.Text != null)
                        {
                            Feedback = string.Format(MultilingualStrings.TL_HEADING_HIERACHY, RibbonUtils.Truncate(FaultyRange.Text, 16), currentOutlineLevel);
                        }
                        Dispatcher.Invoke(new Action(() =>
                        {
                            Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlHeadings(FaultyRange, Feedback, ActivateOutlineView));
                        }));
                        break;
                    }
                }

                // Body text does not change the level the next heading is compared with.
                if (currentOutlineLevel != (int)WdOutlineLevel.wdOutlineLevelBodyText)
                    level_before = currentOutlineLevel;
            }
            // Reached after the full paragraph walk; a document where every paragraph is body text
            // ends with exactly one no-headings page.
            if (!HasHeadings)
            {
                Dispatcher.Invoke(new Action(() =>
                {
                    Pages.Add(new SydeRel.UA.ObjectInspector.ObjectInspectorControlNoHeadings(ActivateOutlineView));
                }));
            }
            return Pages;
        }
    }
}
