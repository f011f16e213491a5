/*
 * The constants that ExcelLayoutTool's formula and header code reads: formula type names of the
 * Open XML cell formula, the cell reference pattern and its parts, and the log messages.
 */
namespace AddinRibbon_3
{
    internal static class Strings
    {
        public const string f_type_normal = "normal";
        public const string f_type_array = "array";
        public const string row_group = "row";
        public const string col_group = "col";
        /// <summary>A1-style reference, optionally absolute ($A$1) and optionally a range (A1:B2).</summary>
        public const string PatternExcelReferenceCell = @"(?<![A-Za-z0-9_$])(?<col>\$?[A-Z]{1,3})(?<row>\$?[0-9]+)(?::\$?[A-Z]{1,3}\$?[0-9]+)?(?![A-Za-z0-9_(])";
        public const string absolute_symbol = "$";
        public const string empty_string = "";
        public const string full_cell_range_symbol = ":";
        public const string excel_formula_error = "The formula of cell {0} could not be placed in the layout: {1}";
        public const string error_inserting_row_header = "Could not insert the row header of row {0} at column {1}";
        public const string error_inserting_column_headers = "Could not insert the column headers at row {0}";
    }
}
