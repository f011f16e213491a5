/*
 * Opens a read-only Open XML copy of a Word document and pulls layout metadata from its body: page
 * size and vertical margins in points per section, cell spans and header rows per table, tagged
 * behaviour records for tables in content controls, and drawing numbers with caption position.
 * WordprocessingDocumentWrapper is the shared input; every public static method of
 * OpenXMLProcessor takes one and walks MainDocumentPart.Document.Body. TableRepeatsHeader and
 * GetSDTWrappedTables number tables the same way, by position in Descendants<Table>() with nested
 * tables included. The file also holds three WPF one-way visibility converters. The wrapper must
 * be disposed so that the package is closed and its temporary copy deleted.
 */
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Wordprocessing;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows;
using SydeRel.UA.Objects;

namespace SydeRel.Utils
{
    /// <summary>
    /// Stateless helpers. Each method reads from an open wrapper, so the wrapper must stay
    /// undisposed until results are used, above all the lazy sequence returned by GetRunsFiltered.
    /// </summary>
    public class OpenXMLProcessor
    {
        /// <summary>
        /// Enum.TryParse matches these names against the upper-cased unit group of a parsed value,
        /// so a suffix "cm" maps to CM. A new unit needs a member here and a case in the switch.
        /// </summary>
        private enum Units { IN, CM, MM, PT };

        /// <summary>
        /// Converts an Open XML measurement string to points. A value with a recognised unit suffix
        /// is scaled by that unit's factor. A value with no recognised unit is taken as twentieths
        /// of a point, so "1440" gives 72.
        /// </summary>
        private static float ValueToPoints(string Value)
        {
            // The pattern must supply the two named groups read below: the number under
            // Strings.sQZL() and the unit suffix under Strings.sQI().
            string pattern = Strings.CmConvertRegex;
            Match match = Regex.Match(Value, pattern);
            // InvariantCulture fixes '.' as the decimal separator, so "1.5" parses the same on any
            // system locale. If the regex does not match, the group is empty and float.Parse
            // throws; GetSectionsMetadata catches that.
            float parsedValue = float.Parse(match.Groups[Strings.sQZL()].Value, CultureInfo.InvariantCulture.NumberFormat);
            Units unitsEnum;
            // An empty or unknown unit fails TryParse and falls through to the
            // twentieths-of-a-point branch.
            if (System.Enum.TryParse(match.Groups[Strings.sQI()].Value.ToUpper(), out unitsEnum))
            {
                switch (unitsEnum)
                {
                    case Units.PT:
                        break;

                    case Units.CM:
                        // 72 points per inch divided by 2.54 cm per inch, so "2.54cm" becomes 72.
                        parsedValue *= 72f / 2.54f;
                        break;

                    case Units.IN:
                        // "1in" becomes 72.
                        parsedValue *= 72f;
                        break;

                    case Units.MM:
                        // "25.4mm" becomes 72.
                        parsedValue *= 72f / 25.4f;
                        break;
                }
            }
            else
            {
                // A bare "567" gives 28.35 points, which is about one centimetre.
                parsedValue /= 20f;
            }
            return parsedValue;
        }

        /// <summary>
        /// Get the metadata of all sections in a document
        /// </summary>
        /// <param name="Wrapper">The Open XML wrapper</param>
        /// <returns>Queue of sections metadata</returns>
        public static Queue<PageSetupMetadata> GetSectionsMetadata(WordprocessingDocumentWrapper Wrapper)
        {
            // Holds one entry per usable section, in document order.
            Queue<PageSetupMetadata> pageSetupMetadatas = new Queue<PageSetupMetadata>();

            // Descendants returns section breaks stored in paragraphs in document order, and the
            // body's closing section comes last.
            foreach (SectionProperties section in Wrapper.OXMLDocument.MainDocumentPart.Document.Body.Descendants<SectionProperties>())
            {
                try
                {
                    // First() throws when a section has no margin or no size. That throw, or a
                    // parse failure in ValueToPoints, lands in the catch below. The section is
                    // dropped without a placeholder, so later entries move up one place.
                    PageMargin pageMargin = section.Descendants<PageMargin>().First();
                    PageSize pageSize = section.Descendants<PageSize>().First();

                    // Only the top and bottom margins and the page width and height are carried.
                    // Left and right margins are not read.
                    PageSetupMetadata page = new PageSetupMetadata(ValueToPoints(pageMargin.Top), ValueToPoints(pageMargin.Bottom),
                        ValueToPoints(pageSize.Width), ValueToPoints(pageSize.Height));
                    pageSetupMetadatas.Enqueue(page);
                }
                catch
                {
                    /* Fail silently, if there are unsupported metadata fields in the section - the section is skipped */
                }
            }

            return pageSetupMetadatas;
        }

        /// <summary>
        /// Check if the given table index (index of the tables in the document) repeats the table header in a multi page table scenario
        /// </summary>
        /// <param name="Wrapper">The Open XML wrapper</param>
        /// <param name="Index">The table index</param>
        /// <returns>If the given table repeats the header</returns>
        public static bool TableRepeatsHeader(WordprocessingDocumentWrapper Wrapper, Int32 Index)
        {
            // Index counts every table in Descendants<Table>(), nested ones included. This is the
            // numbering of TableIndex in GetSDTWrappedTables, not the list position from
            // GetTablesCellMetadata, which skips some tables. ElementAt throws for an index out of
            // range, and First() throws for a table with no rows.
            var tableProperties = Wrapper.OXMLDocument.MainDocumentPart.Document.Body.Descendants<Table>().
                ElementAt(Index).Elements<TableRow>().First().Elements<TableRowProperties>();

            // Only the first row's properties are examined, so a repeat-header mark on a later row
            // is not seen.
            if (tableProperties != null && tableProperties.FirstOrDefault() != null)
            {
                var tableHeaders = tableProperties.First().Elements<TableHeader>();
                if (tableHeaders != null && tableHeaders.FirstOrDefault() != null)
                {
                    // The TableHeader element only has to be present; its value is not read.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get the metadata of all tables in a document
        /// </summary>
        /// <param name="Wrapper">The Open XML wrapper</param>
        /// <returns>The metadata of all tables</returns>
        public static List<TableMetadata> GetTablesCellMetadata(WordprocessingDocumentWrapper Wrapper)
        {
            // Holds one TableMetadata per accepted table, in document order.
            List<TableMetadata> tables= new List<TableMetadata>();
            foreach (Table table in Wrapper.OXMLDocument.MainDocumentPart.Document.Body.Descendants<Table>())
            {
                // A table is accepted when it sits directly in the body or in a cell, or in a
                // block content control whose SdtBlock sits in the body or in a cell. Every other
                // placement is skipped by the continue statements.
                if ((table.Parent is Body == false) && (table.Parent is TableCell == false))
                {
                    if (table.Parent is SdtContentBlock contentBlock)
                    {
                        if (!(contentBlock.Parent is SdtBlock sdtBlock) 
                            || ((sdtBlock.Parent is Body == false) && (sdtBlock.Parent is TableCell == false)))
                        {
                            // If it ist not a Body, it will appear later in the table collection.
                            continue;
                        }
                    }
                    else
                    {
                        // If it ist not a Body, it will appear later in the table collection.
                        continue;
                    }
                }
                TableMetadata tableMetadata = new TableMetadata();
                tables.Add(tableMetadata);

                foreach (TableRow tableRow in table.Descendants<TableRow>())
                {
                    /* Check if we are progressing recursively in a nested table or not to ensure no line duplication */
                    Table nestedParent = tableRow.Ancestors<Table>().FirstOrDefault();
                    // Ancestors lists the nearest ancestor first, so this is the row's own table.
                    // A row whose nearest table is a nested one is left for that table's own
                    // TableMetadata entry.
                    if (nestedParent != null && OpenXmlElementComparers.Default.Equals(table, nestedParent))
                    {
                        // Stays false when the row has no row properties or no conditional-format
                        // element.
                        bool isHeaderRow = false;
                        List<CellMetadata> rowMetadata;

                        IEnumerable<TableRowProperties> rowProperties = tableRow.Elements<TableRowProperties>();
                        if (rowProperties != null && rowProperties.FirstOrDefault() != null)
                        {
                            IEnumerable<ConditionalFormatStyle> conditionalFormatStyles = rowProperties.First().Elements<ConditionalFormatStyle>();
                            if (conditionalFormatStyles != null && conditionalFormatStyles.FirstOrDefault() != null)
                            {
                                // The header flag comes from the row's conditional-format FirstRow
                                // attribute. It is not the TableHeader repeat element that
                                // TableRepeatsHeader checks.
                                isHeaderRow = (bool)conditionalFormatStyles.First().FirstRow;
                            }
                        }

                        // A row list is added even when no cells follow. This keeps the row
                        // positions that FixCellsWithVerticalMerge walks aligned with the
                        // document.
                        rowMetadata = new List<CellMetadata>();
                        tableMetadata.RowsMetadata.Add(rowMetadata);

                        // The direct children include row properties and other elements. Anything
                        // that is neither an SdtCell nor a TableCell leaves tableCell null and
                        // adds no entry.
                        foreach (OpenXmlCompositeElement tableCellOrSdt in tableRow.Elements<OpenXmlCompositeElement>())
                        {
                            TableCell tableCell = null;
                            // A cell wrapped in a content control is unwrapped to the first
                            // TableCell of its first content element. If there is none, nothing is
                            // added.
                            if (tableCellOrSdt is SdtCell sdtCell)
                            {
                                IEnumerable<SdtContentCell> sdtContentCells = sdtCell.Elements<SdtContentCell>();
                                if (sdtContentCells != null && sdtContentCells.Any())
                                {
                                    IEnumerable<TableCell> innerTableCells = sdtContentCells.First().Elements<TableCell>();
                                    if (innerTableCells != null && innerTableCells.Any())
                                    {
                                        tableCell = innerTableCells.First();
                                    }
                                }
                            }
                            else
                            {
                                tableCell = tableCellOrSdt as TableCell;
                            }

                            if (tableCell != null)
                            {
                                TableCellProperties tableCellProperties = tableCell.TableCellProperties;
                                // A cell with no properties element falls to the else branch,
                                // which uses a column span of 1 and no merge flags.
                                if (tableCellProperties != null)
                                {
                                    // Get column span attribute (standard at least 1 column)
                                    int columnSpan = tableCellProperties.GridSpan != null ? (int)tableCellProperties.GridSpan.Val : 1;

                                    // Get merging attributes
                                    bool verticalMergeRestart = false;
                                    // Whenever a vMerge element is present, the cell is first
                                    // marked as taking part in a vertical merge.
                                    bool verticalMerge = tableCellProperties.VerticalMerge != null;
                                    // A restart cell is the top of a merged block. For three
                                    // stacked cells marked restart, continue, continue, the pair
                                    // (VerticalMerge, restart) becomes (false, true), (true,
                                    // false), (true, false).
                                    if (verticalMerge && tableCellProperties.VerticalMerge.Val != null && tableCellProperties.VerticalMerge.Val == MergedCellValues.Restart)
                                    {
                                        verticalMergeRestart = true;
                                        verticalMerge = false;
                                    }

                                    // isHeaderRow is shared by every cell of the row.
                                    CellMetadata cellMetadata = new CellMetadata(1, columnSpan, verticalMerge, verticalMergeRestart, isHeaderRow);
                                    rowMetadata.Add(cellMetadata);
                                }
                                else
                                {
                                    // No properties
                                    rowMetadata.Add(new CellMetadata(1, 1, false, false, isHeaderRow));
                                }
                            }
                        }
                    }
                }

                // Runs once per table, after all its rows are collected, because the pass looks
                // down into later rows.
                FixCellsWithVerticalMerge(tableMetadata);
            }
            return tables;
        }

        /// <summary>
        /// Fix up cells for vertical merging
        /// Needed because only the cell with the vertical merge restart attribute contains the row span information
        /// The following cells need to be deleted
        /// </summary>
        /// <param name="Table">The table metadata</param>
        private static void FixCellsWithVerticalMerge(TableMetadata Table)
        {
            // Positions are grid columns: each cell moves columnIndex on by its ColumnSpan. In a
            // row with spans [2,1], the second cell is at column 2.
            for (int rowIndex = 0; rowIndex < Table.RowsMetadata.Count; rowIndex++)
            {
                List<CellMetadata> rowMetadata = Table.RowsMetadata[rowIndex];
                int columnIndex = 0;
                foreach (CellMetadata cell in rowMetadata)
                {
                    // A RowSpan is computed only for cells flagged VerticalMerge.
                    if (cell.VerticalMerge)
                    {
                        int rowSpan = 1;

                        // Walks the rows below until the cell at the same grid column stops the
                        // count.
                        for (int downRowIndex = rowIndex + 1; downRowIndex < Table.RowsMetadata.Count; downRowIndex++)
                        {
                            bool end = false;
                            int downColumnIndex = 0;
                            foreach (CellMetadata downCell in Table.RowsMetadata[downRowIndex])
                            {
                                // If no cell starts exactly at columnIndex, the row neither ends
                                // nor extends the span, and the search moves to the next row. An
                                // example is a single cell spanning three columns while
                                // columnIndex is 1.
                                if (downColumnIndex == columnIndex)
                                {
                                    // The span grows only for a cell with VerticalMerge false and
                                    // Remove true. Any other cell at that column ends the search.
                                    if (downCell.VerticalMerge || !downCell.Remove)
                                    {
                                        end = true;
                                    }
                                    else
                                    {
                                        rowSpan++;
                                    }
                                    break;
                                }
                                downColumnIndex += downCell.ColumnSpan;
                            }
                            if (end)
                            {
                                break;
                            }
                        }
                        // A flagged cell followed by two qualifying rows and then an ending row
                        // gets RowSpan 3.
                        cell.RowSpan = rowSpan;
                    }
                    columnIndex += cell.ColumnSpan;
                }
            }
        }

        /// <summary>
        /// Gets the meta data of a SDT wrapped tables
        /// </summary>
        public static List<TableBehavior> GetSDTWrappedTables(WordprocessingDocumentWrapper Wrapper)
        {
            (List<TableBehavior> TablesMetadata, uint TableIndex) result;
            // The tuple carries both the result list and the running table counter, so
            // FindTableBehaviorRecord can append records and read the index through one ref
            // parameter.
            result.TablesMetadata = new List<TableBehavior>();
            result.TableIndex = 0;

            foreach (Table table in Wrapper.OXMLDocument.MainDocumentPart.Document.Body.Descendants<Table>())
            {
                bool recordFound = false;
                // First case: the table is the content of a block content control that sits in the
                // body or in a cell. That control's tag is checked.
                if (table.Parent is SdtContentBlock contentBlock
                    && contentBlock.Parent is SdtBlock sdtBlock
                    && (contentBlock.Parent.Parent is Body || contentBlock.Parent.Parent is TableCell))
                {
                    recordFound = FindTableBehaviorRecord(sdtBlock, ref result);
                }
                // Second case: if the wrapper gave no record, a table in the body or in a cell is
                // searched for row-level content controls. The first tagged match wins and the
                // break stops the search, so each table yields at most one record.
                if (!recordFound
                    /* Only search the tops level. */
                    && (table.Parent is Body || table.Parent is TableCell))
                {
                    foreach (var sdtRow in table.Descendants<SdtRow>())
                    {
                        if (FindTableBehaviorRecord(sdtRow, ref result))
                        {
                            break;
                        }
                    }
                }
                // Incremented for every table, even one that yields nothing, so TableIndex equals
                // the table's position in Descendants<Table>().
                result.TableIndex++;
            }
            return result.TablesMetadata;
        }

        /// <summary>
        /// Search SDT tag information and collect table behavior controlls in case of match.
        /// </summary>
        private static bool FindTableBehaviorRecord(
            SdtElement Element, 
            ref (List<TableBehavior> TablesMetadata, uint TableIndex) result)
        {
            // Only the first Tag element of the control is read.
            var tags = Element.SdtProperties.Elements<Tag>();
            if (tags.Count() > 0)
            {
                string rawTag = tags.First().Val.Value;
                // The test is Contains, not StartsWith, so the marker is looked for anywhere in
                // the tag.
                if (rawTag.Contains(Strings.VL()))
                {
                    // Removes the marker's length plus one character from the front, then splits
                    // the rest on ';'. A tag made of the marker, one separator and "a;b" yields
                    // behaviour a with scope b. A plain "a" gives scope null, and any fields after
                    // the second are ignored.
                    string[] data = rawTag.Remove(0, Strings.VL().Length + 1).Split(';');
                    string scope = null;
                    if (data.Length > 1)
                    {
                        scope = data[1];
                    }
                    result.TablesMetadata.Add(new TableBehavior(result.TableIndex, data[0], scope));
                    // Returning true tells the caller to stop searching this table.
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Get all Runs that follow a given filter rule
        /// </summary>
        /// <param name="Wrapper">The Open XML wrapper</param>
        /// <param name="Filter">A method to filter Runs</param>
        /// <returns>Enumeration of all Run that follow the given Filter</returns>
        public static IEnumerable<Run> GetRunsFiltered(WordprocessingDocumentWrapper Wrapper, Func<Run, bool> Filter)
        {
            // The filter runs lazily as the caller enumerates, so the wrapper must stay open until
            // then. Only runs in the main body are covered, not headers, footers or notes.
            return Wrapper.OXMLDocument.MainDocumentPart.Document.Body.Descendants<Run>().Where(Filter);
        }

        /// <summary>
        /// Check for Field captions
        /// </summary>
        /// <param name="Parent">The starting point for the search (element before or after the drawing)</param>
        /// <param name="Move">A method to move along the document</param>
        private static bool HasCaption(OpenXmlElement Parent, Func<OpenXmlElement, OpenXmlElement> Move, Func<IEnumerable<object>, object> GetSuitableElement)
        {
            /* Find next target paragraph */
            OpenXmlElement target = Move(Parent);
            // Steps from Parent in the direction given by Move and passes over paragraphs without
            // runs, simple fields or field codes. Only the first paragraph that has one of these
            // is examined.
            for (; target != null; target = Move(target))
            {
                /* Word fields are defined with simple fields, run fields or mixed fields (the Open XML SDK only supports certain combinations) - search for all
                   Simple field: <paragraph>, <field>
                   Mixed field: <paragraph>, <sdt>, <field>, <sdtContent>, <field>
                   Run field: <paragraph>, <sdt>, <sdtContent>, <fieldChar><fieldChar><text>, <sdt> */
                if (target.Descendants<Run>().Any() || target.Descendants<SimpleField>().Any() || target.Descendants<FieldCode>().Any())
                {
                    break;
                }
            }

            /* Check if the paragraph contains a field that assigns text captions to the drawing */
            if (target != null)
            {
                // The caller's selector picks the field nearest the drawing: the first field when
                // looking below, the last when looking above.
                var field = GetSuitableElement(target.Descendants<SimpleField>());
                // For a simple field, its instruction text must contain the marker Strings.TZ.
                if (field is SimpleField simpleField && simpleField.Instruction.HasValue && simpleField.Instruction.Value.Contains(Strings.TZ))
                {
                    return true;
                }

                // For a complex field, the text of the chosen FieldCode must contain the same
                // marker.
                field = GetSuitableElement(target.Descendants<FieldCode>());
                if (field is FieldCode fieldCode && fieldCode.Text != null && fieldCode.Text.Contains(Strings.TZ))
                {
                    return true;
                }
            }
            return false;
        }


        /// <summary>
        /// Lists every drawing in the body that is not a checkbox, in body order, with its running
        /// number. For inline drawings it also records whether a caption field sits below or above.
        /// </summary>
        public static List<WordDrawing> GetDrawings(
            WordprocessingDocumentWrapper Wrapper)
        {
            List<WordDrawing> ooXmlDrawings = new List<WordDrawing>();
            // Inline and floating drawings are numbered by separate counters, so each kind counts
            // from 1.
            int inlineDrawingCount = 0;
            int floatDrawingCount = 0;
            Body OXMLBody = Wrapper.OXMLDocument.MainDocumentPart.Document.Body;
            // Built once and reused for every drawing.
            Regex ooXmlCheckBoxTestRegex = new Regex(Strings.TQ);
            foreach (Drawing OOXMLDrawing in OXMLBody.Descendants<Drawing>())
            {
                // Any drawing without an Inline child is counted as floating.
                bool isInline = OOXMLDrawing.Inline != null;

                int counterValue;
                if (isInline)
                {
                    // The counter advances before the checkbox test, so a skipped checkbox still
                    // uses up a number. An inline checkbox followed by an inline picture gives the
                    // picture number 2.
                    inlineDrawingCount++;
                    counterValue = inlineDrawingCount;
                }
                else
                {
                    floatDrawingCount++;
                    counterValue = floatDrawingCount;
                }

                /* Check if the current drawing is a checkbox (is a special pictures function) */
                bool checkBox = false;
                foreach (var drawingList in OOXMLDrawing.Descendants<DocumentFormat.OpenXml.Drawing.NonVisualDrawingPropertiesExtensionList>())
                {
                    // A drawing counts as a checkbox if the inner XML of any of its extension
                    // lists matches the regex.
                    if (ooXmlCheckBoxTestRegex.IsMatch(drawingList.InnerXml))
                    {
                        checkBox = true;
                        break;
                    }
                }
                /* Don't display checkboxes in error medium */
                if (checkBox)
                {
                    continue;
                }

                // Floating drawings always keep None.
                WordDrawing.CaptionInfo captioninfo = WordDrawing.CaptionInfo.None;
                if (isInline)
                {
                    /* Get a nested paragraph (to avoid highlighted elements of a table scenario) */
                    OpenXmlElement targetParentParagraph = OOXMLDrawing.Ancestors<Paragraph>().LastOrDefault();
                    // Ancestors lists the nearest ancestor first, so LastOrDefault takes the
                    // outermost paragraph.
                    if (targetParentParagraph != null)
                    {
                        // The outermost SdtContentBlock and SdtBlock are also taken.
                        SdtContentBlock parentContentBlock = targetParentParagraph.Ancestors<SdtContentBlock>().LastOrDefault();
                        if (parentContentBlock != null)
                        {
                            SdtBlock parentControllBlock = targetParentParagraph.Ancestors<SdtBlock>().LastOrDefault();
                            if (parentControllBlock != null)
                            {
                                Tag tag = parentControllBlock.SdtProperties.Elements<Tag>().FirstOrDefault();
                                // When the outermost control's tag contains Strings.Pd(), the
                                // caption search starts from the whole control, so the paragraphs
                                // around the control are examined instead of those around the
                                // inner paragraph.
                                if (tag != null && tag.Val.Value.Contains(Strings.Pd()))
                                {
                                    targetParentParagraph = parentControllBlock;
                                }
                            }
                        }
                        // A caption below is preferred; the paragraphs above are searched only
                        // when nothing is found below.
                        if (HasCaption(targetParentParagraph, (T) => T.NextSibling<Paragraph>(), E => E.FirstOrDefault()))
                        {
                            captioninfo =  WordDrawing.CaptionInfo.Below;
                        }
                        else if (HasCaption(targetParentParagraph, (T) => T.PreviousSibling<Paragraph>(), E => E.LastOrDefault()))
                        {
                            captioninfo = WordDrawing.CaptionInfo.Above;
                        }
                    }
                }

                /* Add drawing metadata to List */
                ooXmlDrawings.Add(new WordDrawing(counterValue, isInline, captioninfo));
            }
            return ooXmlDrawings;
        }
    }

    /// <summary>
    /// Returns Visible only for an int greater than 0. Zero, negatives, null and values of other
    /// types give Collapsed.
    /// </summary>
    internal class ShowIfPositiveConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object Value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Value is int)
            {
                int value = (int)Value;
                if (value > 0)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // One-way only: returning UnsetValue means a two-way binding writes nothing back.
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }
    /// <summary>
    /// Returns Visible only for an int exactly 0, otherwise Collapsed. Bound to the same value as
    /// ShowIfPositiveConverter, it shows one of two elements for non-negative counts; a negative
    /// count hides both.
    /// </summary>
    internal class ShowIfZeroConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object Value, Type targetType, object parameter, CultureInfo culture)
        {
            if (Value is int)
            {
                int value = (int)Value;
                if (value == 0)
                {
                    return Visibility.Visible;
                }
            }
            return Visibility.Collapsed;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }

    /// <summary>
    /// Returns Visible for a non-empty string. Null, empty strings and values of other types give
    /// Hidden, which keeps the element's layout space, unlike the Collapsed used by the int
    /// converters.
    /// </summary>
    public class VisibileIfTextConverter : System.Windows.Data.IValueConverter
    {
        public object Convert(object Value, Type TargetType, object Parameter, 
            CultureInfo Culture)
        {
            String text = Value as String;
            if (text != null && !String.IsNullOrEmpty(text))
            {
                return Visibility.Visible;
            }
            else
            {
                return Visibility.Hidden;
            }
        }

        public object ConvertBack(object Value, Type TargetType, object Parameter, 
            CultureInfo Culture)
        {
            return System.Windows.DependencyProperty.UnsetValue;
        }
    }

    public partial class WordprocessingDocumentWrapper : IDisposable
    {
        /// <summary>
        /// Path of the temporary copy. OXMLDocument reads from this file, and Dispose deletes it.
        /// </summary>
        private readonly string DocumentCopyFileName;
        /// <summary>
        /// Set only by the constructor. Every OpenXMLProcessor method reads through it.
        /// </summary>
        public DocumentFormat.OpenXml.Packaging.WordprocessingDocument OXMLDocument { get; private set; }

        public WordprocessingDocumentWrapper(Microsoft.Office.Interop.Word.Application Application, Microsoft.Office.Interop.Word.Document Document)
        {
            // Works on a copy returned by CreateCopy, not on the live document. If no file exists
            // at that path, construction fails with CannotSaveFile.
            DocumentCopyFileName = this.CreateCopy(Application, Document);
            if(!System.IO.File.Exists(DocumentCopyFileName))
            {
                throw new AddinRibbon.Utils.LocalizedException(AddinRibbon.Utils.LocalizedException.Reason.CannotSaveFile);
            }
            // false opens the package read-only, so reading metadata cannot change the copy.
            OXMLDocument = DocumentFormat.OpenXml.Packaging.WordprocessingDocument.Open(DocumentCopyFileName, false);

            // Each level is checked here, so later code can use MainDocumentPart.Document.Body
            // without null checks.
            var mainDocumentPart = OXMLDocument.MainDocumentPart;
            if (mainDocumentPart == null)
            {
                throw new Exception(Strings.ZG());
            }
            var wordDocument = mainDocumentPart.Document;
            if (wordDocument == null)
            {
                throw new Exception(Strings.ZH());
            }
            if (wordDocument.Body == null)
            {
                throw new Exception(Strings.ZI());
            }
        }
        /// <summary>
        /// The finalizer passes false, which skips both steps in Dispose(bool). The package is
        /// closed and the copy deleted only through Dispose().
        /// </summary>
        ~WordprocessingDocumentWrapper()
        {
            /* Dispose, if object leaves scope without being disposed */
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
            // After explicit cleanup the finalizer has nothing left to do, so it is suppressed.
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool Disposing)
        {
            // The package is disposed before the file is deleted, because the open package holds
            // the file in use.
            if (Disposing && OXMLDocument != null)
            {
                /* Dispose Open XML document */
                OXMLDocument.Dispose();
                /* Delete temp file */
                System.IO.File.Delete(DocumentCopyFileName);
            }
        }
    }

}
