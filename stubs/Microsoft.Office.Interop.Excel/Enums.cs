// Stand-in for the Excel interop enums (Microsoft.Office.Interop.Excel): the members the add-in names,
// with Excel's numeric values.
namespace Microsoft.Office.Interop.Excel
{
	public enum XlWindowState { xlMaximized = -4137, xlMinimized = -4140, xlNormal = -4143 }
	public enum XlSheetVisibility { xlSheetVisible = -1, xlSheetHidden = 0, xlSheetVeryHidden = 2 }
	public enum XlFixedFormatType { xlTypePDF = 0, xlTypeXPS = 1 }
	public enum XlSaveAsAccessMode { xlNoChange = 1, xlShared = 2, xlExclusive = 3 }
	public enum XlCorruptLoad { xlNormalLoad = 0, xlRepairFile = 1, xlExtractData = 2 }
	public enum XlRgbColor { rgbBlack = 0, rgbWhite = 16777215 }
	public enum XlFileFormat
	{
		xlAddIn = 18, xlCSV = 6, xlCSVMac = 22, xlCSVMSDOS = 24, xlCSVWindows = 23, xlCurrentPlatformText = -4158,
		xlDBF2 = 7, xlDBF3 = 8, xlDBF4 = 11, xlDIF = 9, xlExcel12 = 50, xlExcel2 = 16, xlExcel2FarEast = 27,
		xlExcel3 = 29, xlExcel4 = 33, xlExcel4Workbook = 35, xlExcel5 = 39, xlExcel8 = 56, xlHtml = 44,
		xlOpenDocumentSpreadsheet = 60, xlOpenXMLAddIn = 55, xlOpenXMLTemplate = 54, xlOpenXMLTemplateMacroEnabled = 53,
		xlOpenXMLWorkbook = 51, xlOpenXMLWorkbookMacroEnabled = 52, xlTemplate = 17, xlTextMac = 19, xlTextMSDOS = 21,
		xlTextPrinter = 36, xlTextWindows = 20, xlUnicodeText = 42, xlWebArchive = 45, xlWorkbookNormal = -4143,
		xlXMLSpreadsheet = 46,
	}
}
