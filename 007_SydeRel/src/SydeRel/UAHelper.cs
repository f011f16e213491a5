/*
 * Collects layout facts from an open Word document into a shared JSON object: which paragraphs and
 * tables run across a page break, and which list numbering strings appear on each page. Each
 * public method walks one Word collection and asks Word for the page number at chosen positions
 * through Range.Information. A method adds its key to ComplementaryInformation only when it found
 * something. ProcessSharedTables also prunes CrossingParagraphs entries whose page span matches a
 * crossing table, so it only filters paragraphs that ProcessSharedParagraphs has already added to
 * the same object. An error on one item is logged and that item is skipped.
 */
using AddinRibbon;
using Microsoft.Office.Interop.Word;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Text;

namespace SydeRel
{
    public class UAHelper
    {

        /// <summary>
        /// Records one page-number array for each paragraph whose start and end fall on different
        /// pages; a paragraph starting on page 3 and ending on page 5 gives the entry [3, 4, 5].
        /// </summary>
        public static void ProcessSharedParagraphs(JSONObject ComplementaryInformation, Microsoft.Office.Interop.Word.Document Document)
        {
            JSONArray ParagraphsSharingPageBreaks = new JSONArray();

            foreach (Microsoft.Office.Interop.Word.Paragraph paragraph in Document.Paragraphs)
            {
                try
                {
                    _ = paragraph.Range.Text;
                    // A collapsed range at the paragraph's first character, so its active end page
                    // is the page where the paragraph starts.
                    dynamic firstPart = Document.Range(paragraph.Range.Start, paragraph.Range.Start);
                    // End - 1 leaves out the paragraph mark, so the end point is the last text
                    // character, and SafeEnd collapses the range there.
                    dynamic secondPart = SafeEnd(Document, Document.Range(paragraph.Range.Start, paragraph.Range.End - 1));
                    int firstPartStartPageNumber = firstPart.Information[WdInformation.wdActiveEndPageNumber];
                    int secondPartEndPageNumber = secondPart.Information[WdInformation.wdActiveEndPageNumber];
                    if (firstPartStartPageNumber != secondPartEndPageNumber)
                    {
                        JSONArray pageRange = new JSONArray();
                        // Lists every page from start to end inclusive, so the array length equals
                        // the number of pages spanned.
                        for (int j = firstPartStartPageNumber; j <= secondPartEndPageNumber; j++)
                        {
                            pageRange.Add(j);
                        }
                        ParagraphsSharingPageBreaks.Add(pageRange);
                    }

                }
                catch (Exception ex)
                {
                    // A failing paragraph is logged and skipped, and the remaining paragraphs are
                    // still checked.
                    QuickLogger.LogError($"Exception: {ex}");
                }
            }

            if (ParagraphsSharingPageBreaks.Count > 0)
            {
                ComplementaryInformation.Add("CrossingParagraphs", ParagraphsSharingPageBreaks);
            }
        }

        /// <summary>
        /// Returns an empty range at the end of OriginalRange; if Word rejects that position, it
        /// falls back to one character earlier.
        /// </summary>
        private static Range SafeEnd(Document Doc, Range OriginalRange)
        {
            try
            {
                return Doc.Range(OriginalRange.End, OriginalRange.End);
            }
            catch
            {
                return Doc.Range(OriginalRange.End - 1, OriginalRange.End - 1);
            }
        }


        public static void ProcessSharedTables(JSONObject ComplementaryInformation, Microsoft.Office.Interop.Word.Document Document)
        {
            JSONArray TableSharingPageBreaks = new JSONArray();

            foreach (Table table in Document.Tables)
            {
                try
                {
                    dynamic firstPart = Document.Range(table.Range.Start, table.Range.Start);
                    // Unlike the paragraph case, the table end is taken at Range.End itself,
                    // without stepping back one character.
                    dynamic secondPart = Document.Range(table.Range.End, table.Range.End);
                    int firstPartStartPageNumber = firstPart.Information[WdInformation.wdActiveEndPageNumber];
                    int secondPartEndPageNumber = secondPart.Information[WdInformation.wdActiveEndPageNumber];
                    if (firstPartStartPageNumber != secondPartEndPageNumber)
                    {
                        JSONArray pageRange = new JSONArray();
                        for (int j = firstPartStartPageNumber; j <= secondPartEndPageNumber; j++)
                        {
                            pageRange.Add(j);
                        }
                        TableSharingPageBreaks.Add(pageRange);
                    }

                }
                catch (Exception ex)
                {
                    QuickLogger.LogError($"Exception: {ex}");
                }
            }

            if (TableSharingPageBreaks.Count > 0)
            {
                ComplementaryInformation.Add("CrossingTables", TableSharingPageBreaks);
                // Runs only when at least one table crosses a page, and it can prune only
                // paragraphs that were added before this call.
                RemoveConflictingCrossingParagraphs(ComplementaryInformation, TableSharingPageBreaks);
            }
        }

        /// <summary>
        /// Drops crossing paragraphs whose page span equals that of a crossing table, and deletes
        /// the CrossingParagraphs key when none remain.
        /// </summary>
        private static void RemoveConflictingCrossingParagraphs(JSONObject ComplementaryInformation, JSONArray CrossingTables)
        {
            if (ComplementaryInformation["CrossingParagraphs"] != null)
            {
                JSONArray CrossingParagraphs = ComplementaryInformation["CrossingParagraphs"].AsArray;
                // Removals are gathered first because CrossingParagraphs cannot be changed while
                // it is being enumerated.
                List<JSONArray> RemoveFromCrossingParagraphs = new List<JSONArray>();
                foreach (JSONArray cParagraph in CrossingParagraphs)
                {
                    foreach (JSONArray cTable in CrossingTables)
                    {

                        // Both arrays hold consecutive pages, so with equal lengths a match at any
                        // index means equal start pages and identical spans. For example,
                        // paragraph [4, 5] is removed by table [4, 5] but kept against table [5,
                        // 6].
                        if (cParagraph.Count == cTable.Count)
                        {
                            bool paragraphIsTable = false;
                            for (int i = 0; i < cParagraph.Count; i++)
                            {
                                if (cParagraph[i].AsInt == cTable[i].AsInt)
                                {
                                    paragraphIsTable = true;
                                    break;
                                }
                            }
                            if (paragraphIsTable)
                            {
                                RemoveFromCrossingParagraphs.Add(cParagraph);
                            }
                        }
                    }
                }
                foreach(JSONArray removeFromCrossingParagraphs in RemoveFromCrossingParagraphs)
                {
                    CrossingParagraphs.Remove(removeFromCrossingParagraphs);
                }
                if (CrossingParagraphs.Count == 0)
                {
                    ComplementaryInformation.Remove("CrossingParagraphs");
                }
            }
        }

        /// <summary>
        /// Groups the numbering text of every list paragraph by the page where that paragraph
        /// starts, then emits an array of objects holding pageNum and symbols.
        /// </summary>
        public static void ProcessListingSymbols(JSONObject ComplementaryInformation, Microsoft.Office.Interop.Word.Document Document)
        {

            Dictionary<int, List<string>> ListingSymbols = new Dictionary<int, List<string>>();
            foreach (Microsoft.Office.Interop.Word.List l in Document.Lists)
            {
                try
                {
                    // An exception inside this loop ends the current list, so that list's
                    // paragraphs after the failing one are not recorded.
                    foreach (Microsoft.Office.Interop.Word.Paragraph p in l.ListParagraphs)
                    {
                        string listString = EncodeNonAsciiCharacters(p.Range.ListFormat.ListString);
                        dynamic list = Document.Range(p.Range.Start, p.Range.Start);

                        int currentPageNumber = list.Information[WdInformation.wdActiveEndPageNumber];

                        if (ListingSymbols.TryGetValue(currentPageNumber, out List<string> lstString))
                        {
                            // Later paragraphs go to the front, so each page's symbols end up in
                            // the reverse of the order ListParagraphs yields them.
                            lstString.Insert(0, listString);
                        }
                        else
                        {
                            ListingSymbols.Add(currentPageNumber, new List<string>() { listString });
                        }
                    }

                }
                catch (Exception ex)
                {
                    QuickLogger.LogError($"Exception: {ex}");
                }
            }
            JSONArray PageArray = new JSONArray();
            foreach (KeyValuePair<int, List<string>> entry in ListingSymbols)
            {
                JSONObject pageItem = new JSONObject();
                pageItem.Add("pageNum", entry.Key);
                JSONArray symbolList = new JSONArray();
                foreach (string symbol in entry.Value)
                {
                    symbolList.Add(symbol);
                }
                pageItem.Add("symbols", symbolList);
                PageArray.Add(pageItem);
            }

            if (PageArray.Count > 0)
            {
                ComplementaryInformation.Add("ListingSymbols", PageArray);
            }
        }

        private static string EncodeNonAsciiCharacters(string value)
        {
            StringBuilder sb = new StringBuilder();
            foreach (char c in value)
            {
                if (c > 127)
                {
                    // This character is too big for ASCII
                    string encodedValue = "\\u" + ((int)c).ToString("x4");
                    sb.Append(encodedValue);
                }
                else
                {
                    sb.Append(c);
                }
            }
            return sb.ToString();
        }
    }
}
