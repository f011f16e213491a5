/*
 * Reads layout facts from an Open XML worksheet. Merged regions are parsed from their A1-style
 * references into CellRange pairs of CellCoordinates. Table parts are mapped from table name to
 * their reference range. Both methods only read the SDK objects and change nothing in the
 * document.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using DocumentFormat.OpenXml.Spreadsheet;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;

namespace SharedExcel.OOXML
{
    /// <summary>
    /// Helper class that stores useful information about merged cells and tables
    /// </summary>
    public class ExcelLayoutInspector
    {
        /// <summary>
        /// Fuunction that detect all merge cells and inserted them on a list
        /// </summary>
        /// <param name="ws"></param>
        /// <returns></returns>
        public static List<CellRange> DetectMergeCells(Worksheet ws)
        {
            // A lazy query over the whole worksheet tree; Any and the foreach below each walk it.
            IEnumerable<MergeCell> mergeCell = ws.Descendants<MergeCell>();
            string colLetterRegex = @"[a-zA-Z]+"; //regex to extrapolate the colum from the reference string
            Match matchQuery;
            // Stays null when the sheet has no merged cells, so callers get null rather than an
            // empty list.
            List<CellRange> mergeList = null;
            if (mergeCell.Any()) // if there are merge cells
            {

                mergeList = new List<CellRange>();
                foreach (MergeCell merg in mergeCell)
                {
                    // For example, B2:D4 splits into B2 and D4; a single-cell or malformed
                    // reference is skipped.
                    string[] boundSplit = merg.Reference.Value.Split(':'); //split the reference to find the limits of the merge cell region

                    if (boundSplit.Length == 2) //if the merge cell region is correct
                    {
                        CellCoordinates firstBound = null;
                        CellCoordinates lastBound = null;
                        for (int i = 0; i < boundSplit.Length; i++)
                        {
                            // The first run of letters is the column and the rest is the row, e.g.
                            // AB12 gives letters AB and row 12.
                            matchQuery = Regex.Match(boundSplit[i], colLetterRegex, RegexOptions.IgnoreCase);
                            if (matchQuery.Success) //if there is a column match between the references
                            {
                                uint col = CoordinatesUtils.GetColNumberFromLetter(matchQuery.Value);
                                uint row = uint.Parse(boundSplit[i].Substring(matchQuery.Value.Length)); ;
                                if (i == 0)
                                {
                                    firstBound = new CellCoordinates(row, col);
                                }
                                else
                                {
                                    lastBound = new CellCoordinates(row, col);
                                }
                            }
                        }
                        // A bound whose text has no letters stays null and is added as it is.
                        mergeList.Add(new CellRange(firstBound, lastBound));
                    }
                }
            }
            return mergeList;
        }

        /// <summary>
        /// Function that detect all tables and inserted them with its reference on a dictionary
        /// </summary>
        /// <param name="WorksheetPart"></param>
        /// <returns></returns>
        public static Dictionary<string, string> InspectTables(WorksheetPart WorksheetPart)
        {
            var tables = new Dictionary<string, string>();
            foreach (var tablePart in WorksheetPart.TableDefinitionParts)
            {
                var table = tablePart.Table;
                // If two parts share a table name, the first one seen is kept.
                if (!tables.TryGetValue(table.Name, out string range))
                {
                    range = table.Reference.ToString();
                    tables[table.Name] = range; //Absolute reference example : D5:P21
                }
            }
            return tables;
        }
    }
}
