/*
 * Gathers layout facts from an open Word document, through the Word object model, an OpenXML
 * wrapper and EMF records captured during a fixed-format export, and turns them into JSON for a
 * shared ComplementaryInformation object. ProcessSharedParagraphs and ProcessListings return their
 * results, while the other Process methods write keyed sections into that object, mostly only when
 * they found something. ProcessDocumentEMF supplies the EMF records that
 * ProcessFootnotesAndEndnotes matches against note positions read from Word, and the latter
 * appends to virtualizationInfo arrays it reads but never creates. ProcessMsoTables prunes a
 * sharedParagraphs section, so that section must be added before it runs to be affected. Failures
 * are mostly caught and logged, so a failing step drops its data rather than halting the caller.
 */
using AddinRibbon.Utils;
using SydeRel.FormFields;
using SydeRel.UA.Objects;
using SydeRel.Utils;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows;
using System.Windows.Threading;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.UA
{
    public class UAHelper
    {
        /// <summary>
        /// Target coordinate space for every box written out; ToLTWH and the noteAnchor coordinates
        /// scale EMF rectangles from their own page size into it. Both fields are public and
        /// mutable, so changing either rescales all later output. Example: on a page 1190 wide, a
        /// left edge at 100 becomes 100 × 595 / 1190 = 50.
        /// </summary>
        public static double VirtualPageWidth = 595.0;
        public static double VirtualPageHeight = 841.0;

        /// <summary>
        /// Sorts points in reading order, top to bottom and then left to right on the same line.
        /// Example: (10, 5) comes before (2, 7) because 5 &lt; 7, while (2, 7) comes before (10,
        /// 7). GetParagraphObjectsFromRecords uses it to order each paragraph's boxes by their
        /// top-left corner.
        /// </summary>
        public class TopLeftComparer : IComparer<Point>
        {
            public int Compare(Point A, Point B)
            {
                // Ordering is by Y first, and X decides between points with the same Y.
                if (A == B) return 0;
                else if (A.Y != B.Y) return A.Y.CompareTo(B.Y);
                else return A.X.CompareTo(B.X);
            }
        }
        /// <summary>
        /// Finds paragraphs that run across page breaks and returns, for each, the one-based page
        /// numbers it touches. For each page p+1 it takes the paragraph holding the start of that
        /// page, which may have begun earlier, and compares the pages of its first and last words.
        /// Example: with the first word on page 3 and the last on page 5, the group [3, 4, 5] is
        /// added and scanning resumes after page 5. Because p starts at 1, page 2 is the first page
        /// whose start is examined.
        /// </summary>
        public static List<List<int>> ProcessSharedParagraphs(Word.Document Document)
        {
            var Result = new List<List<int>>();
            int PageCount = Document.Content.Information[Word.WdInformation.wdNumberOfPagesInDocument];
            int p = 1;
            while (p < PageCount)
            {
                try // Prevent faults on invalid empty ranges, as opposed to null ranges
                {
                    // GoTo lands at the first position of page p+1, and Paragraphs[1] there is the
                    // paragraph holding that position, so a paragraph carried over from page p is
                    // the one inspected.
                    Word.Words Words = Document.GoTo(Word.WdGoToItem.wdGoToPage, Word.WdGoToDirection.wdGoToFirst, p + 1).Paragraphs[1].Range.Words;
                    int FirstPageEndIndex = Words.First.Information[Word.WdInformation.wdActiveEndPageNumber];
                    int LastPageStartIndex = Words.Last.Information[Word.WdInformation.wdActiveEndPageNumber];

                    // The first word is not on an earlier page than the last, so nothing crosses
                    // into page p+1 here and the next page is tried.
                    if (FirstPageEndIndex >= LastPageStartIndex)
                    {
                        p += 1;
                        continue;
                    }

                    List<int> ConnectedPages = new List<int>();
                    // The bounds keep every stored page number within 1..PageCount even if Word
                    // reports a page outside that range.
                    for ( int i = FirstPageEndIndex;
                            i <= LastPageStartIndex && i <= PageCount && i > 0;
                            i ++
                        ) ConnectedPages.Add(i);

                    if (ConnectedPages.Count > 0) Result.Add(ConnectedPages);

                    // Jumping to the paragraph's last page skips the pages inside it; the next
                    // pass examines the page after it. Example: the group [3, 4, 5] sets p to 5,
                    // so the start of page 6 is checked next. A page whose lookup throws is passed
                    // over by one.
                    p = LastPageStartIndex;
                }
                catch { p += 1; continue; }
            }
            return Result;
        }

        /// <summary>
        /// Processes Microsoft Word tables in the document and adds a section to 
        /// the ComplementaryInformation JSON object with metadata about headers, shared rows,
        /// and captions. Also modifies the background color of the header row
        /// of tables which are shaded as automatic background due to Microsoft Word bug.
        /// </summary>
        /// <param name="ComplementaryInformation">JSON object containing complementary
        /// information about the document processing.</param>
        /// <param name="Document">Instance of MSWord documento to process.</param>
        /// <param name="Wrapper">Instance of a wrapper which provides convenient
        /// access to OpenXML document elements.</param>
        /// <param name="Undos">A list of action delegates, updated to include the actions
        /// required for undoing changes made in this method.</param>
        public static void ProcessMsoTables(JSONObject ComplementaryInformation, Word.Document Document, WordprocessingDocumentWrapper Wrapper, List<Action> Undos)
        {
            // Each array collects zero-based page indices: JointTables for every page a table
            // continues past, SharedRows for pages where a single row is split, and RemoveTH for
            // the JointTables pages of tables that repeat their header row.
            JSONArray JointTables = new JSONArray();
            JSONArray SharedRows = new JSONArray();
            JSONArray RemoveTH = new JSONArray();
            JSONArray Captions = new JSONArray();

            // Starts at -1 and is incremented first in the loop body, before anything can throw,
            // so it stays the enumeration position of the table; TableRepeatsHeader receives it as
            // the table's index in the OpenXML wrapper.
            int TableIndex = -1;
            bool MicrosftOffice_16_0_10630_OrGreater = false;
            // Lazy, so the document background is read at most once and only when a header cell
            // actually needs recolouring.
            Lazy<Word.WdColor> DocumentBackground = new Lazy<Word.WdColor>(() => (Word.WdColor)Document.Background.Fill.ForeColor.RGB);

            try
            {
                // The text after the last dot of the build string is parsed and compared with
                // 18925; a build ending in ".19000" sets the flag. A build that doesn't parse
                // leaves the flag false, which skips the header recolouring below.
                MicrosftOffice_16_0_10630_OrGreater = int.Parse(Document.Application.Build.Split('.').Last()) >= 18925;
            }
            catch { }

            foreach (Word.Table T in Document.Tables)
            {
                // Each table has its own try, so one failing table is logged and the remaining
                // tables are still processed.
                try
                {
                    TableIndex += 1;

                    Word.Range R = T.Range;
                    int Start = R.Start;
                    int End = R.End;
                    // One-character ranges at the table's first and last positions; their end page
                    // numbers give the pages where the table starts and ends.
                    Word.Range First = Document.Range(Start, Start + 1);
                    Word.Range Last = Document.Range(End - 1, End);

                    int FirstPageEndIndex = First.Information[Word.WdInformation.wdActiveEndPageNumber];
                    int LastPageStartIndex = Last.Information[Word.WdInformation.wdActiveEndPageNumber];
                    // Only tables that start and end on different pages feed the page-crossing
                    // arrays.
                    if (FirstPageEndIndex != LastPageStartIndex)
                        ProcessSharedTable(Document, Wrapper, JointTables, SharedRows, RemoveTH, TableIndex, T, FirstPageEndIndex, LastPageStartIndex);

                    // An empty object comes back when no caption is found, so each table that
                    // reaches this line adds exactly one entry.
                    Captions.Add(ProcessRangeCaption(R, FirstPageEndIndex, LastPageStartIndex));

                    if (MicrosftOffice_16_0_10630_OrGreater)
                    {
                        // When the first cell's shading is automatic it is painted with the
                        // document background colour. The undo closure captures the cell and its
                        // original colour, so running the caller's Undos list restores automatic
                        // shading.
                        Word.Cell PrimaCell = T.Range.Cells[1];
                        Word.WdColor PrimaCellBgColor = PrimaCell.Shading.BackgroundPatternColor;
                        if (PrimaCellBgColor == Word.WdColor.wdColorAutomatic)
                        {
                            PrimaCell.Shading.BackgroundPatternColor = DocumentBackground.Value;
                            Undos.Add(() => PrimaCell.Shading.BackgroundPatternColor = PrimaCellBgColor);
                        }
                    }
                }
                catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessMsoTables: {ex}"); }
            }

            // The msoTables section and the pruning of sharedParagraphs happen only when at least
            // one table crosses pages; captions are written independently of that.
            if (JointTables.Count > 0)
            {
                ComplementaryInformation.Add(
                    "msoTables",
                    new JSONObject
                    {
                        { "JointTables", JointTables },
                        { "SharedRows", SharedRows },
                        { "RemoveTableHeaderRepeat", RemoveTH }
                    }
                );
                RemoveConflictingCrossingParagraphs(ComplementaryInformation, JointTables);
            }

            if (Captions.Count > 0)
                ComplementaryInformation.Add("tableCaptions", Captions);
        }

        private enum CaptionPosition { Above, Below }
        /// <summary>
        /// Walks paragraph by paragraph away from the range using Move, skipping paragraphs whose
        /// text is blank or whitespace. A blank paragraph that holds a SEQ field ends the search
        /// with null. At the first non-blank paragraph a caption is accepted only if the relevant
        /// field is a SEQ field with a result: the first field for a caption below the range, the
        /// last for one above. Null also comes back when Move runs out of paragraphs or the
        /// paragraph has no fields.
        /// </summary>
        private static JSONObject CheckCaption(
            Word.Range Range, Func<Word.Range, Word.Range> Move, CaptionPosition Position,
            Func<int, bool> NotInPage
        )
        {
            Word.Range p = Move(Range);
            while (p != null)
            {
                if (!string.IsNullOrWhiteSpace(p.Text)) break;
                foreach (Word.Field Field in p.Fields) if (Field.Type == Word.WdFieldType.wdFieldSequence) return null;
                p = Move(p);
            }

            if (p != null)
            {
                int FieldCount = p.Fields.Count;
                if (FieldCount < 1) return null;

                int FieldIndex = (Position == CaptionPosition.Below) ? 1 : FieldCount;
                Word.Field Field = p.Fields[FieldIndex];
                if (Field.Type != Word.WdFieldType.wdFieldSequence) return null;

                Word.Range Result = Field.Result;
                if (Result == null) return null;

                // The page is taken from the field result, so NotInPage judges where the caption
                // number itself is printed.
                int PageFound = Result.Information[Word.WdInformation.wdActiveEndPageNumber];

                JSONObject Caption =  new JSONObject { {"captionPosition", Position.ToString() } };
                // The flag is written, as true, only when the caption lands on a page outside the
                // range's pages.
                if (NotInPage(PageFound)) Caption.Add("captionDetachedFromRange", true);

                return Caption;
            }

            return null;
        }

        /// <summary>
        /// Tries the paragraphs above the range first, then those below (reversed when PreferAbove
        /// is false), and returns the first caption found. Example: for a table on pages 3 to 4, a
        /// caption above it on page 2 satisfies P &lt; 3 and is flagged detached, as is one below
        /// on page 5 through P &gt; 4. Exceptions are logged and, like a missing caption, yield an
        /// empty object.
        /// </summary>
        private static JSONObject ProcessRangeCaption(Word.Range Range, int PageStart, int PageEnd, bool PreferAbove = true)
        {
            try
            {
                Func<JSONObject> PreviousCheck = () => CheckCaption(Range, R => R.Previous(Word.WdUnits.wdParagraph), CaptionPosition.Above, P => P < PageStart);
                Func<JSONObject> NextCheck = () => CheckCaption(Range, R => R.Next(Word.WdUnits.wdParagraph), CaptionPosition.Below, P => P > PageEnd);

                var Checks = PreferAbove ? new List<Func<JSONObject>>() { PreviousCheck, NextCheck }
                                         : new List<Func<JSONObject>>() { NextCheck, PreviousCheck };
                foreach(Func<JSONObject> Check in Checks)
                    if (Check() is JSONObject FirstInfo) return FirstInfo;

            } catch (Exception ex) { QuickLogger.LogWarning("UAHelper.ProcessRangeCaption: " + ex.Message); }

            return new JSONObject();
        }

        /// <summary>
        /// Records the page breaks a table crosses and the rows split by them. Example: a table
        /// from page 3 to page 5 adds 2 and 3 to JointTables, the zero-based pages followed by a
        /// continuation, and expects 2 split gaps in total. Rows are scanned in order; only the
        /// first row ending on a new page is checked, and if it starts on an earlier page its
        /// crossed pages go to SharedRows.
        /// </summary>
        private static void ProcessSharedTable(
            Word.Document Document,
            WordprocessingDocumentWrapper Wrapper,
            JSONArray JointTables,
            JSONArray SharedRows,
            JSONArray RemoveTH,
            int TableIndex,
            Word.Table T,
            int PageStart,
            int PageEnd
        )
        {
            try
            {
                int SharedRowCount = PageEnd - PageStart;
                int AddedRows = 0;

                for (int i = PageStart; i < PageEnd; i ++) JointTables.Add(i - 1);

                // The same pages go to RemoveTH when the wrapper reports that this table repeats
                // its header row.
                if (OpenXMLProcessor.TableRepeatsHeader(Wrapper, TableIndex))
                    for (int i = PageStart; i < PageEnd; i ++) RemoveTH.Add(i - 1);

                int p = PageStart;
                foreach (Word.Row R in T.Rows)
                {
                    Word.Range Row = R.Range;
                    int End = Row.End;
                    Word.Range Last = Document.Range(End - 1, End);

                    int RowPageEnd = Last.Information[Word.WdInformation.wdActiveEndPageNumber];
                    // Rows ending on the page already tracked are not examined further.
                    if (p == RowPageEnd) continue;

                    p = RowPageEnd;
                    int Start = Row.Start;
                    Word.Range First = Document.Range(Start, Start + 1);
                    int RowPageStart = First.Information[Word.WdInformation.wdActiveEndPageNumber];
                    // The first row ending on the new page also started there, so that break fell
                    // between rows rather than inside one.
                    if (RowPageStart == RowPageEnd) continue;

                    for (int j = RowPageStart; j < RowPageEnd; j ++) SharedRows.Add(j - 1);

                    AddedRows += RowPageEnd - RowPageStart;

                    // Once the split gaps add up to the breaks the table crosses, scanning of the
                    // remaining rows stops.
                    if (AddedRows == SharedRowCount) break;
                }
            }
            catch (Exception ex) { QuickLogger.LogWarning($"UAHelper.ProcessSharedTable: Table {TableIndex} is shared with {ex.Message}"); }
        }

        /// <summary>
        /// Drops sharedParagraphs groups that describe the same page crossing as the tables. A
        /// group of one-based pages matches when it has exactly one more entry than CrossingTables
        /// and each of its entries except the last equals the matching zero-based index plus one.
        /// Example: CrossingTables [2, 3] matches the group [3, 4, 5]. The comparison uses the
        /// whole JointTables array gathered from all tables. Matches are collected first and
        /// removed in a second loop so the array isn't changed while enumerated; an emptied section
        /// is removed entirely.
        /// </summary>
        private static void RemoveConflictingCrossingParagraphs(JSONObject ComplementaryInformation, JSONArray CrossingTables)
        {
            if (ComplementaryInformation["sharedParagraphs"] != null)
            {
                JSONArray Joints = ComplementaryInformation["sharedParagraphs"].AsArray;
                List<JSONArray> JointsToErase = new List<JSONArray>();

                foreach (JSONArray Joint in Joints)
                    if (Joint.Count - 1 == CrossingTables.Count)
                    {
                        bool Match = true;
                        for (int i = 0; i < Joint.Count - 1; i ++)
                            if (Joint[i].AsInt != CrossingTables[i].AsInt + 1)
                            {
                                Match = false;
                                break;
                            }

                        if (Match)
                            JointsToErase.Add(Joint);
                    }

                foreach (JSONArray JointToErase in JointsToErase)
                    Joints.Remove((JSONNode)JointToErase);

                if (Joints.Count == 0)
                    ComplementaryInformation.Remove("sharedParagraphs");
            }
        }

        /// <summary>
        /// Asks each drawing found through the OpenXML wrapper for its caption information; a
        /// drawing that throws is logged and skipped, so the array can hold fewer entries than
        /// there are drawings.
        /// </summary>
        public static void ProcessMsoFigureCaptions(JSONObject ComplementaryInformation, Word.Document Document, WordprocessingDocumentWrapper Wrapper)
        {
            JSONArray CaptionInfo = new JSONArray();

            foreach (WordDrawing D in OpenXMLProcessor.GetDrawings(Wrapper))
            {
                try { CaptionInfo.Add(D.GetCaptionInfo(Document)); }
                catch (Exception ex) { QuickLogger.LogWarning("UAHelper.ProcessMsoFigureCaptions: " + ex.Message); }
            }

            if (CaptionInfo.Count > 0)
                ComplementaryInformation.Add("figureCaptions", CaptionInfo);
        }

        /// <summary>
        /// Builds page-and-label groups for lists whose first paragraph has body-text outline
        /// level; lists starting at a heading level are skipped. Each item contributes its page,
        /// taken where the paragraph begins, and its list string with non-ASCII characters escaped.
        /// One Word list can yield several groups, and leftover entries are flushed after the loop.
        /// An exception drops the rest of that list, while groups already added and other lists are
        /// kept.
        /// </summary>
        public static List<ListMetadata> ProcessListings(Word.Document Document)
        {
            List<ListMetadata> Result = new List<ListMetadata>();

            foreach (Word.List L in Document.Lists)
            {
                // A fresh accumulator for each Word list, so a group never spans two lists.
                ListMetadata Metadata = new ListMetadata();

                try
                {
                    Word.ListParagraphs Paragraphs = L.ListParagraphs;
                    if (Paragraphs == null) continue;
                    if (Paragraphs.Count < 1) continue;
                    if (Paragraphs[1].OutlineLevel != Word.WdOutlineLevel.wdOutlineLevelBodyText)
                        continue;

                    foreach (Word.Paragraph P in Paragraphs)
                    {
                        Word.Range Range = P.Range;
                        string Text = EncodeNonAsciiCharacters(Range.ListFormat.ListString);
                        int Start = Range.Start;
                        // A collapsed range at the paragraph's start, so the page reported is
                        // where the item begins rather than where it ends.
                        Word.Range ParagraphFirstWord = Document.Range(Start, Start);
                        int ParagraphPageIndex = ParagraphFirstWord.Information[Word.WdInformation.wdActiveEndPageNumber];

                        // The first entry of a group is added without looking at the following
                        // paragraph, so a group can only be closed from its second entry on.
                        if (Metadata.EmptyEntries())
                        {
                            Metadata.AddEntry(ParagraphPageIndex, Text);
                            continue;
                        }

                        // When the following paragraph is not a list item, the current group is
                        // closed after this entry is added, so the next entry begins a new group.
                        Metadata.AddEntry(ParagraphPageIndex, Text);
                        Word.Range Next = Range.Next(Word.WdUnits.wdParagraph);
                        if (Next == null)
                        {
                            Result.Add(Metadata);
                            Metadata = new ListMetadata();
                        }
                        else if (Next.ListFormat == null || Next.ListFormat.List == null)
                        {
                            Result.Add(Metadata);
                            Metadata = new ListMetadata();
                        }
                    }

                    if (!Metadata.EmptyEntries()) Result.Add(Metadata);
                }
                catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessListings: {ex}"); }
            }

            return Result;
        }

        private static string EncodeNonAsciiCharacters(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c > 127)
                {
                    string encodedValue = "\\u" + ((int)c).ToString("x4");
                    sb.Append(encodedValue);
                }
                else sb.Append(c);
            }
            return sb.ToString();
        }

        /// <summary>
        /// Writes one entry per table from the OpenXML cell metadata, each a list of rows of cell
        /// objects. A removed cell carries only "remove"; otherwise rowspan and colspan appear only
        /// when above 1, so an ordinary cell is an empty object. A single try covers all tables, so
        /// one failure drops the whole section.
        /// </summary>
        public static void ProcessTableMergedCells(JSONObject ComplementaryInformation, Word.Document Document, WordprocessingDocumentWrapper Wrapper)
        {
            try
            {
                JSONArray Tables = new JSONArray();
                foreach (TableMetadata Info in OpenXMLProcessor.GetTablesCellMetadata(Wrapper))
                {
                    JSONArray Rows = new JSONArray();
                    foreach (List<CellMetadata> Row in Info.RowsMetadata)
                    {
                        bool IsHeader = false;
                        JSONArray Cells = new JSONArray();
                        foreach (CellMetadata Cell in Row)
                        {
                            JSONObject CellInfo = new JSONObject();
                            if (Cell.Remove) CellInfo.Add("remove", true);
                            else
                            {
                                if (Cell.RowSpan > 1) CellInfo.Add("rowspan", Cell.RowSpan);
                                if (Cell.ColumnSpan > 1) CellInfo.Add("colspan", Cell.ColumnSpan);
                            }
                            Cells.Add(CellInfo);
                            // Any header cell marks the whole row, which is then keyed "header"
                            // instead of "cells".
                            IsHeader |= Cell.IsHeader;
                        }

                        JSONObject RowInfo = new JSONObject { { (IsHeader ? "header" : "cells"), Cells } };
                        Rows.Add(RowInfo);
                    }

                    JSONObject Table = new JSONObject() { {"cells", Rows } };
                    Tables.Add(Table);
                }

                if (Tables.Count > 0)
                    ComplementaryInformation.Add("tableCellsMetadata", Tables);
            }
            catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessTableMergedCells: {ex}"); }
        }

        /// <summary>
        /// Reports tables wrapped in content controls whose type isn't Plain, with the table index
        /// written as a number and a direction only when one is set. Nothing is added when no
        /// wrapped table has another type.
        /// </summary>
        public static void ProcessModifiedLayoutTables(JSONObject ComplementaryInformation, WordprocessingDocumentWrapper Wrapper)
        {
            try
            {
                JSONArray Infos = new JSONArray();
                IEnumerable<TableBehavior> TablesBehaviors = OpenXMLProcessor.GetSDTWrappedTables(Wrapper);
                foreach (TableBehavior TableInfo in TablesBehaviors)
                {
                    if (TableInfo.Type == ContentControlTable.Plain) continue;
                    JSONObject TableBehavior =  new JSONObject
                        {
                            {"table", (float)TableInfo.TableIndex },
                            {"type", TableInfo.Type }
                        };
                    if (TableInfo.Direction != null) TableBehavior.Add("direction", TableInfo.Direction);
                    Infos.Add(TableBehavior);
                }

                if (Infos.Count > 0)
                    ComplementaryInformation.Add("modifiedLayoutTables", Infos);
            }
            catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessModifiedLayoutTables: {ex}"); }
        }

        /// <summary>
        /// Scales an EMF rectangle into the virtual page as [left, top, width, height]. Example:
        /// left 100, top 200, width 300, height 50 on a 1190 by 1682 page gives both scales 0.5, so
        /// [50, 100, 150, 25]. A zero page dimension produces infinite or NaN values rather than an
        /// exception, since the division is done in double.
        /// </summary>
        private static JSONArray ToLTWH(EMFRecordMetadata Record)
        {
            double ScaleX = VirtualPageWidth / Record.PageDimension.Width;
            double ScaleY = VirtualPageHeight / Record.PageDimension.Height;
            JSONArray Result = new JSONArray();
            Result.Add(Record.Rectangle.Left * ScaleX);
            Result.Add(Record.Rectangle.Top * ScaleY);
            Result.Add(Record.Rectangle.Width * ScaleX);
            Result.Add(Record.Rectangle.Height * ScaleY);
            return Result;
        }

        /// <summary>
        /// Returns null when the document has no notes. Otherwise it collects footnote positions
        /// and then endnote positions from Word, matches them to EMF records, and for each match
        /// adds two mirrored entries: an ungrouped one around the reference label pointing to the
        /// note, and a group around the note label pointing back, followed by the note's body
        /// paragraphs. Pages are written zero-based. An exception after matching still returns the
        /// matched list.
        /// </summary>
        public static List<FootnoteUAInfo> ProcessFootnotesAndEndnotes(JSONObject ComplementaryInformation, Word.Document Document, List<EMFRecordMetadata> EMFRecords)
        {
            List<FootnoteUAInfo> Result = null;
            try
            {
                if (Document.Footnotes.Count + Document.Endnotes.Count == 0) return Result;

                // Get footnote and endnote locations
                List<FootnoteAddinRecord> Records = new List<FootnoteAddinRecord>();
                Records.AddRange(GetFootnotes(Document));
                Records.AddRange(GetEndnotes(Document));
                // Counted before matching, so notes that find no EMF record are still included.
                ComplementaryInformation.Add("notesCount", Records.Count);

                ////////////////////////////////////////////////////////////////////////
                // Do matching
                Result = MatchFootnotes(Records, EMFRecords);


                ////////////////////////////////////////////////////////////////////////
                // Build Groups for Virtualization
                JSONArray Groups =      ComplementaryInformation["virtualizationInfo"]["virtualizationGroups"].AsArray,
                          Ungrouped =   ComplementaryInformation["virtualizationInfo"]["ungrouped"].AsArray;

                foreach (FootnoteUAInfo Info in Result)
                {
                    // Entry for the reference side: its paragraph box is the reference label, and
                    // noteAnchor lists the note label's zero-based page, "top", and the label's
                    // top-left corner scaled to the virtual page. Example: a note label at X 100
                    // on a page 1190 wide gives 100 × 595 / 1190 = 50. The inner ltwhList also
                    // holds the reference label box.
                    Ungrouped.Add
                    (
                        new JSONObject
                        {
                            { "type", "notes" },
                            {
                                "paragraphs",
                                new JSONArray
                                {
                                    new JSONObject
                                    {
                                        { "type", "note" },
                                        {
                                            "paragraphs",
                                            new JSONArray
                                            {
                                                new JSONObject
                                                {
                                                    { "type", "noteparagraphs" },
                                                    { "page", Info.ReferenceLabel.Page - 1 },
                                                    {
                                                        "paragraphs",
                                                        new JSONArray
                                                        {
                                                            new JSONObject
                                                            {
                                                                { "type", "paragraph" },
                                                                {
                                                                    "ltwhList",
                                                                    new JSONArray
                                                                    {
                                                                        ToLTWH(Info.ReferenceLabel)
                                                                    }
                                                                }
                                                            },
                                                            new JSONObject
                                                            {
                                                                { "type", "noteref" },
                                                                { "page", Info.NoteLabel.Page - 1 },
                                                                {
                                                                    "noteAnchor",
                                                                    new JSONObject
                                                                    {
                                                                        { "type", "noteparagraphs" },
                                                                        {
                                                                            "ltwhList",
                                                                            new JSONArray
                                                                            {
                                                                                ToLTWH(Info.ReferenceLabel)
                                                                            }
                                                                        },
                                                                        { "noteAnchor",
                                                                            new JSONArray
                                                                            {
                                                                                Info.NoteLabel.Page - 1,
                                                                                "top",
                                                                                Info.NoteLabel.Rectangle.X * VirtualPageWidth / Info.NoteLabel.PageDimension.Width,
                                                                                Info.NoteLabel.Rectangle.Y * VirtualPageHeight / Info.NoteLabel.PageDimension.Height,
                                                                            }
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    );

                    // Mirror of the ungrouped entry for the note side: the box is the note label
                    // and the anchor points at the reference label's page and top-left corner.
                    // This object goes into the groups, with body paragraphs appended to it.
                    JSONObject NotesGroup = new JSONObject
                    {
                        { "type", "notes" },
                        {
                            "paragraphs",
                            new JSONArray
                            {
                                new JSONObject
                                {
                                    { "type", "note" },
                                    {
                                        "paragraphs",
                                        new JSONArray
                                        {
                                            new JSONObject
                                            {
                                                { "type", "noteparagraphs" },
                                                { "page", Info.NoteLabel.Page - 1 },
                                                {
                                                    "paragraphs",
                                                    new JSONArray
                                                    {
                                                        new JSONObject
                                                        {
                                                            { "type", "paragraph" },
                                                            {
                                                                "ltwhList",
                                                                new JSONArray
                                                                {
                                                                    ToLTWH(Info.NoteLabel)
                                                                }
                                                            }
                                                        },
                                                        new JSONObject
                                                        {
                                                            { "type", "noteref" },
                                                            { "page", Info.ReferenceLabel.Page - 1 },
                                                            {
                                                                "noteAnchor",
                                                                new JSONObject
                                                                {
                                                                    { "type", "noteparagraphs" },
                                                                    {
                                                                        "ltwhList",
                                                                        new JSONArray
                                                                        {
                                                                            ToLTWH(Info.NoteLabel)
                                                                        }
                                                                    },
                                                                    { "noteAnchor",
                                                                        new JSONArray
                                                                        {
                                                                            Info.ReferenceLabel.Page - 1,
                                                                            "top",
                                                                            Info.ReferenceLabel.Rectangle.X * VirtualPageWidth / Info.ReferenceLabel.PageDimension.Width,
                                                                            Info.ReferenceLabel.Rectangle.Y * VirtualPageHeight / Info.ReferenceLabel.PageDimension.Height,
                                                                        }
                                                                    }
                                                                }
                                                            }
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    };

                    // Each body paragraph is appended to the group's top-level paragraphs array
                    // after the label entry, all placed on the note label's page.
                    foreach (JSONObject ParagraphObject in GetParagraphObjectsFromRecords(Info.NoteLabel.Page - 1, Info.NoteBody))
                        NotesGroup["paragraphs"].AsArray.Add(ParagraphObject);

                    Groups.Add(NotesGroup);
                }
            }
            catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessFootnotesAndEndnotes: {ex}"); }
            return Result;
        }

        /// <summary>
        /// Keeps records whose structure path contains a paragraph element and groups them by the
        /// ID at the last paragraph position in that path, so records of the same innermost
        /// paragraph form one group. StructureID is indexed with the position found in Structure,
        /// so both are read as parallel sequences. Within a group, boxes are sorted in reading
        /// order by their top-left corner; groups keep the order in which each ID first appears.
        /// </summary>
        private static List<JSONObject> GetParagraphObjectsFromRecords(int Page, IEnumerable<EMFRecordMetadata> Records)
        {
            TopLeftComparer Comparer = new TopLeftComparer();
            IEnumerable<EMFRecordMetadata> ParagraphRecords = Records.Where(R => R.Structure.Contains(MSODOCEXSTRUCTTYPE.msodocexStructTypePara));
            IEnumerable<IGrouping<string, EMFRecordMetadata>> ParagraphRecordsByStructureID = ParagraphRecords.GroupBy(R => R.StructureID[R.Structure.LastIndexOf(MSODOCEXSTRUCTTYPE.msodocexStructTypePara)]);

            List<JSONObject> Result = new List<JSONObject>();
            foreach (var ParagraphRecordsGroup in ParagraphRecordsByStructureID)
            {
                JSONArray BBoxes = new JSONArray();
                foreach (EMFRecordMetadata InnerRecord in ParagraphRecordsGroup.OrderBy(R => R.Rectangle.TopLeft, Comparer))
                    BBoxes.Add(ToLTWH(InnerRecord));

                Result.Add(
                    new JSONObject
                    {
                        { "type", "noteparagraphs" },
                        { "page", Page },
                        {
                            "paragraphs",
                            new JSONArray
                            {
                                new JSONObject { { "type", "paragraph" }, { "ltwhList", BBoxes } }
                            }
                        }
                    }
                );
            }
            return Result;
        }

        /// <summary>
        /// Pairs each Word note with two EMF records: the reference label, on the reference page
        /// and not of the note's kind, and the note label, on the note page and of that kind. The
        /// first record whose rectangle strictly contains the point wins; failing that, the first
        /// whose horizontal span contains the point and whose top is greater than the point's Y. A
        /// note with either side unmatched is logged and dropped. Note bodies are then cut from the
        /// EMF list and filtered to the note's kind.
        /// </summary>
        private static List<FootnoteUAInfo> MatchFootnotes(List<FootnoteAddinRecord> FootnoteAddinRecords, List<EMFRecordMetadata> EMFRecords)
        {
            List<FootnoteUAInfo> Result = new List<FootnoteUAInfo>();

            foreach (FootnoteAddinRecord AddinRecord in FootnoteAddinRecords)
            {
                FootnoteUAInfo Info = new FootnoteUAInfo();
                Info.Kind = AddinRecord.Kind == typeof(Word.Footnote) ? MSODOCEXSTRUCTTYPE.msodocexStructTypeFootnote : MSODOCEXSTRUCTTYPE.msodocexStructTypeEndnote;

                Info.ReferenceLabel = EMFRecords.FirstOrDefault(EMFRecord =>
                    EMFRecord.Page == AddinRecord.ReferencePage &&
                    !EMFRecord.Is(Info.Kind) &&
                    (AddinRecord.Reference.X > EMFRecord.Rectangle.Left) &&
                    (AddinRecord.Reference.X < EMFRecord.Rectangle.Left + EMFRecord.Rectangle.Width) &&
                    (AddinRecord.Reference.Y > EMFRecord.Rectangle.Top) &&
                    (AddinRecord.Reference.Y < EMFRecord.Rectangle.Top + EMFRecord.Rectangle.Height)
                );
                if (Info.ReferenceLabel == null) Info.ReferenceLabel = EMFRecords.FirstOrDefault(EMFRecord =>
                    EMFRecord.Page == AddinRecord.ReferencePage &&
                    !EMFRecord.Is(Info.Kind) &&
                    (AddinRecord.Reference.X > EMFRecord.Rectangle.Left) &&
                    (AddinRecord.Reference.X < EMFRecord.Rectangle.Left + EMFRecord.Rectangle.Width) &&
                    (AddinRecord.Reference.Y < EMFRecord.Rectangle.Top)
                );

                if (Info.ReferenceLabel == null)
                {
                    QuickLogger.LogError("UAHelper.MatchFootnotes: No EMFRecordMetadata for footnote/endnote reference");
                    continue;
                }

                Info.NoteLabel = EMFRecords.FirstOrDefault(EMFRecord =>
                    EMFRecord.Page == AddinRecord.FootnotePage &&
                    EMFRecord.Is(Info.Kind) &&
                    (AddinRecord.Footnote.X > EMFRecord.Rectangle.Left) &&
                    (AddinRecord.Footnote.X < EMFRecord.Rectangle.Left + EMFRecord.Rectangle.Width) &&
                    (AddinRecord.Footnote.Y > EMFRecord.Rectangle.Top) &&
                    (AddinRecord.Footnote.Y < EMFRecord.Rectangle.Top + EMFRecord.Rectangle.Height)
                );
                if (Info.NoteLabel == null) Info.NoteLabel = EMFRecords.FirstOrDefault(EMFRecord =>
                    EMFRecord.Page == AddinRecord.FootnotePage &&
                    EMFRecord.Is(Info.Kind) &&
                    (AddinRecord.Footnote.X > EMFRecord.Rectangle.Left) &&
                    (AddinRecord.Footnote.X < EMFRecord.Rectangle.Left + EMFRecord.Rectangle.Width) &&
                    (AddinRecord.Footnote.Y < EMFRecord.Rectangle.Top)
                );

                if (Info.NoteLabel == null)
                {
                    QuickLogger.LogError("UAHelper.MatchFootnotes: No EMFRecordMetadata for footnote/endnote label");
                    continue;
                }

                Result.Add(Info);
            }

            // A note's body runs from its label to just before the next note's label when both
            // labels are on the same page and the next one comes later in the list. Example:
            // labels at indices 40 and 55 give records 40 to 54. Otherwise it runs through the
            // last record of the same kind on that page; the label itself qualifies, so Last
            // always finds a record.
            for (int i = 0; i < Result.Count; i ++)
            {
                int IndexOfFootnote = EMFRecords.IndexOf(Result[i].NoteLabel);
                if (i + 1 < Result.Count && Result[i].NoteLabel.Page == Result[i + 1].NoteLabel.Page)
                {
                    int IndexOfNext = EMFRecords.IndexOf(Result[i + 1].NoteLabel);
                    if (IndexOfNext - IndexOfFootnote > 0)
                    {
                        Result[i].NoteBody = EMFRecords.GetRange(IndexOfFootnote, IndexOfNext - IndexOfFootnote);
                        continue;
                    }
                }
                int IndexOfLast = EMFRecords.IndexOf(EMFRecords.Last(Record => Record.Is(Result[i].Kind) && Record.Page == Result[i].NoteLabel.Page));
                Result[i].NoteBody = EMFRecords.GetRange(IndexOfFootnote, IndexOfLast - IndexOfFootnote + 1);
            }

            foreach (var Item in Result)
            {
                // Bodies cut by position can include records of other kinds lying between the
                // labels; those are removed here.
                List<EMFRecordMetadata> Filtered = Item.NoteBody.ToList();
                Filtered.RemoveAll(Record => !Record.Is(Item.Kind));
                Item.NoteBody = Filtered;
            }

            return Result;
        }

        /// <summary>
        /// Collects each endnote's reference position and the position reached by stepping back
        /// twice with Range.Previous from the endnote's own range. Both points get 1 added on each
        /// axis, so a position lying exactly on a rectangle's left or top edge still passes the
        /// strict comparisons in MatchFootnotes.
        /// </summary>
        private static IEnumerable<FootnoteAddinRecord> GetEndnotes(Word.Document Document)
        {
            List<FootnoteAddinRecord> Result = new List<FootnoteAddinRecord>();

            foreach (Word.Endnote F in Document.Endnotes)
            {
                Word.Range Target = F.Range.Previous().Previous();
                int ThisPage = Target.Information[Word.WdInformation.wdActiveEndPageNumber];
                // When endnote options are available, the note page follows their location: at the
                // end of a section it is the end page of the section holding the target, and
                // otherwise it is the document's page count.
                if(Target.EndnoteOptions != null)
                {
                    if(Target.EndnoteOptions.Location == Word.WdEndnoteLocation.wdEndOfSection)
                    {
                        int Section = Target.Information[Word.WdInformation.wdActiveEndSectionNumber];
                        ThisPage = Document.Sections[Section].Range.Information[Word.WdInformation.wdActiveEndPageNumber];
                    }
                    else
                        ThisPage = Target.Information[Word.WdInformation.wdNumberOfPagesInDocument];
                }
                Result.Add(new FootnoteAddinRecord
                {
                    Kind = typeof(Word.Endnote),
                    FootnotePage = ThisPage,
                    ReferencePage = F.Reference.Information[Word.WdInformation.wdActiveEndPageNumber],
                    Reference = new Point(Convert.ToDouble(F.Reference.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]) + 1, Convert.ToDouble(F.Reference.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]) + 1),
                    Footnote = new Point(Convert.ToDouble(Target.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]) + 1, Convert.ToDouble(Target.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]) + 1)
                });
            }
            return Result;
        }

        /// <summary>
        /// Works like GetEndnotes for footnotes, except that the note page is simply the page where
        /// the target range ends.
        /// </summary>
        private static IEnumerable<FootnoteAddinRecord> GetFootnotes(Word.Document Document)
        {
            List<FootnoteAddinRecord> Result = new List<FootnoteAddinRecord>();

            foreach (Word.Footnote F in Document.Footnotes)
            {
                Word.Range Target = F.Range.Previous().Previous();
                Result.Add(new FootnoteAddinRecord
                {
                    Kind = typeof(Word.Footnote),
                    FootnotePage = Target.Information[Word.WdInformation.wdActiveEndPageNumber],
                    ReferencePage = F.Reference.Information[Word.WdInformation.wdActiveEndPageNumber],
                    Reference = new Point(Convert.ToDouble(F.Reference.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]) + 1, Convert.ToDouble(F.Reference.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]) + 1),
                    Footnote = new Point(Convert.ToDouble(Target.Information[Word.WdInformation.wdHorizontalPositionRelativeToPage]) + 1, Convert.ToDouble(Target.Information[Word.WdInformation.wdVerticalPositionRelativeToPage]) + 1)
                });
            }
            return Result;
        }

        /// <summary>
        /// Maps each note label page to the largest Rectangle.Bottom among its notes' body records,
        /// requiring the notes to come grouped by ascending page. LastPage starts at 1, so page 1
        /// always gets an entry, 0 when it has no notes; an empty list gives {1: 0} and null gives
        /// an empty map. Example: notes on pages 2, 2, 3 give keys 1, 2 and 3. A page that
        /// reappears after a later one makes Dictionary.Add throw.
        /// </summary>
        private static Dictionary<int, double> GetFootnotesBottomLimit(List<FootnoteUAInfo> FootnoteInfos)
        {
            Dictionary<int, double> Result = new Dictionary<int, double>();

            if (FootnoteInfos == null) return Result;

            double Bottom = 0;
            int LastPage = 1;
            foreach (var Info in FootnoteInfos)
            {
                if (Info.NoteLabel.Page > LastPage)
                {
                    Result.Add(LastPage, Bottom);
                    Bottom = 0.0;
                }
                LastPage = Info.NoteLabel.Page;

                foreach (var Record in Info.NoteBody)
                    if (Record.Rectangle.Bottom > Bottom) Bottom = Record.Rectangle.Bottom;
            }

            Result.Add(LastPage, Bottom);

            return Result;
        }

        /// <summary>
        /// Runs the export on the given dispatcher's thread and returns the parsed records, or null
        /// if anything fails. A COM object created from a fixed class ID is wrapped in
        /// UnknownWrapper and passed as the export's last argument, the fixed-format extension,
        /// with document structure tags requested. Its GetMetadataOutput is then called by late
        /// binding; the value is treated as the address of a UTF-16 string, arriving as a 32- or
        /// 64-bit unsigned integer. Any other return type leaves the result null.
        /// </summary>
        public static List<EMFRecordMetadata> ProcessDocumentEMF(Dispatcher Dispatcher, Word.Document Document)
        {
            List<EMFRecordMetadata> Records = null;
            // Invoke blocks until the delegate has run, so Records is set, or left null, before
            // the method returns.
            Dispatcher.Invoke(() =>
            {
                try
                {
                    Type ConverterType = Type.GetTypeFromCLSID(Guid.Parse("{115AE597-FA4A-4F81-B9D7-60337BD81F09}"));
                    object Converter = Activator.CreateInstance(ConverterType);
                    UnknownWrapper Wrapper = new UnknownWrapper(Converter);
                    Document.ExportAsFixedFormat(Path.Combine(FileUtils.GetDownloadPath(), "dummy.xps"), Word.WdExportFormat.wdExportFormatPDF, false, Word.WdExportOptimizeFor.wdExportOptimizeForPrint, Word.WdExportRange.wdExportAllDocument, 1, 1, Word.WdExportItem.wdExportDocumentContent, true, true, Word.WdExportCreateBookmarks.wdExportCreateHeadingBookmarks, true, false, false, Wrapper);

                    object OutString = ConverterType.InvokeMember("GetMetadataOutput", BindingFlags.InvokeMethod, null, Converter, null);
                    if (OutString is UInt32)
                    {
                        UInt32 OutputPointer = (UInt32)OutString;
                        Records = EMFRecordMetadata.ParseRecords(Marshal.PtrToStringUni(new IntPtr(OutputPointer)));
                    }
                    else if (OutString is UInt64)
                    {
                        UInt64 OutputPointer = (UInt64)OutString;
                        Records = EMFRecordMetadata.ParseRecords(Marshal.PtrToStringUni(new IntPtr((long)OutputPointer)));
                    }
                }
                catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessDocumentEMF: {ex}"); }
            });

            return Records;
        }

        /// <summary>
        /// Lists runs with text whose language settings differ from the document's "language" value
        /// in both the Val and EastAsia attributes. Runs without a Val are skipped; the rest
        /// contribute their language and a phrase of at most their first three space-separated
        /// words. Example: "one two three four" gives "one two three". Nothing is written when no
        /// run qualifies.
        /// </summary>
        public static void ProcessTextLanguages(JSONObject ComplementaryInformation, WordprocessingDocumentWrapper Wrapper)
        {
            try
            {
                JSONArray Result = new JSONArray();

                IEnumerable<DocumentFormat.OpenXml.Wordprocessing.Run> Runs = OpenXMLProcessor.GetRunsFiltered(Wrapper, Run =>
                    !string.IsNullOrEmpty(Run.InnerText) &&
                    Run.RunProperties != null &&
                    Run.RunProperties.Languages != null &&
                    (string)Run.RunProperties.Languages.Val != (string)ComplementaryInformation["language"] &&
                    (string)Run.RunProperties.Languages.EastAsia != (string)ComplementaryInformation["language"]
                );

                if (Runs != null)
                    foreach (DocumentFormat.OpenXml.Wordprocessing.Run Run in Runs)
                    {
                        if (Run.RunProperties.Languages.Val != null)
                        {
                            string[] Words = Run.InnerText.Split(' ');
                            int WordCountLimit = Words.Length > 3 ? 3 : Words.Length;
                            string Phrase = String.Join(" ", Words, 0, WordCountLimit);

                            Result.Add(new JSONObject
                            {
                                { "language", Run.RunProperties.Languages.Val.ToString() },
                                { "phrase", Phrase }
                            });
                        }
                    }

                if (Result.Count > 0)
                    ComplementaryInformation.Add("textLanguageRanges", Result);
            }
            catch (Exception ex) { QuickLogger.LogError($"UAHelper.ProcessTextLanguages: {ex}"); }
        }
    }
}
