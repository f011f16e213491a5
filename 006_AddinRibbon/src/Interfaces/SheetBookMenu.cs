namespace AddinRibbon.Interfaces
{
    /// <summary>
    /// Workbook export scope, from the whole workbook down to a selected area.
    /// </summary>
    public enum SheetBookMenu
    {
        WholeWorkbook = 0,      // Export the whole workbook
        CurrentSheet = 1,       // Export only the current sheet
        SelectedSheets = 2,     // Export only the selected worksheets.
        SelectedExportArea = 3, // Export only the selected export area.
    }
}
