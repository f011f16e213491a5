/*
 * The layout that ExcelLayoutTool works out for the recreated copy of a workbook: per page sheet its
 * page number, overflow box, special cell, formulas, comments, merged ranges and skipped headers;
 * the page margins in points and how pages combine (PageMergeHelper). Read by EMFLayoutTool and by
 * the export metadata (ExcelFormulas, ExcelComments, ExcelPageContentCombine).
 */
using System;
using System.Collections.Generic;
using System.Windows;
using DocumentFormat.OpenXml.Spreadsheet;

namespace SharedExcel
{
    public class ExcelLayoutInfo
    {
        /// <summary>Keyed by the name of the page sheet in the recreated copy, in page order.</summary>
        public Dictionary<string, SheetLayoutInfo> SheetsLayoutInfo;
        /// <summary>Resolved formula references, keyed by the reference without '$' marks.</summary>
        public Dictionary<string, Tuple<string, HorizontalAlignmentValues>> ReferencedCells;
        public Margins Margins;
        public PageMergeHelper PageMergeCache;
    }

    public class SheetLayoutInfo
    {
        /// <summary>The PDF page the sheet ends up on (1-based); 0 until the EMF layout is known.</summary>
        public int Page;
        public Rect OverflowBox;
        public SpecialCell special;
        public List<FormulaHelper> SheetFormulas;
        /// <summary>Keyed by the cell reference in the original sheet.</summary>
        public Dictionary<string, CommentHelper> SheetComments;
        public SkippedHeaderHelper SkippedHeaders;
        public List<CellRange> RelativeMergedCellsCache;
    }

    /// <summary>What the conversion detects: formulas, comments.</summary>
    public class ConversionInfo
    {
        public bool formulas;
        public bool comments;
    }

    /// <summary>Page margins in points.</summary>
    public class Margins
    {
        public double leftMargin;
        public double topMargin;
        public double rightMargin;
        public double bottomMargin;
    }

    public enum PageMergeMode
    {
        None,
        Horizontal,
        Vertical,
    }

    /// <summary>A 1-based cell position.</summary>
    public class CellCoordinates
    {
        public uint row;
        public uint column;

        public CellCoordinates(uint row, uint column)
        {
            this.row = row;
            this.column = column;
        }
    }

    /// <summary>A rectangle of cells from its top-left to its bottom-right cell.</summary>
    public class CellRange
    {
        public CellCoordinates from;
        public CellCoordinates to;

        public CellRange(CellCoordinates from, CellCoordinates to)
        {
            this.from = from;
            this.to = to;
        }

        /// <summary>False when the range is a single cell.</summary>
        public bool IsRange()
        {
            return from.row != to.row || from.column != to.column;
        }

        /// <summary>"A1:B2".</summary>
        public string ToCellReference()
        {
            return CoordinatesUtils.GetCellRangeReference(from.row, from.column, to.row, to.column);
        }
    }

    /// <summary>A box on the page in points; an empty one until the EMF layout places it.</summary>
    public class Region
    {
        public double left;
        public double top;
        public double width;
        public double height;

        public Region() { }

        public Region(double left, double top, double width, double height)
        {
            this.left = left;
            this.top = top;
            this.width = width;
            this.height = height;
        }
    }

    /// <summary>The coloured cell placed past each page's content that marks where the page ends.</summary>
    public class SpecialCell
    {
        public string address;
        public string backgroundColor;
        public Region coord;
    }

    public class FormulaHelper
    {
        public string address;
        public string relativeAddress;
        public string relativeReference;
        public string type;
        public string formula;
        public string value;
        public HorizontalAlignmentValues horizontalAlignment;
        public List<Tuple<string, HorizontalAlignmentValues>> ReferencedCells;
        public Region BoundingBox;
        public List<Region> Regions;
    }

    public enum CommentType
    {
        NOTE,
        COMMENT,
    }

    public class CommentHelper
    {
        public string address;
        public string relativeAddress;
        public string comment;
        public string author;
        public CommentType CommentType = CommentType.NOTE;
        public List<CommentHelper> Replies;
        public Region BoundingBox;
    }
}
