/*
 * Carries three strings for a shared formula: the master cell's absolute address, its formula and
 * its reference, with no behavior.
 */
using AddinRibbon.Utils;
using DocumentFormat.OpenXml.Drawing.Charts;
using DocumentFormat.OpenXml.Office2016.Drawing.ChartDrawing;
using DocumentFormat.OpenXml.Spreadsheet;
using Microsoft.Office.Interop.Excel;
using App = System.Windows.Application;

namespace SharedExcel
{
    public class SharedFormulaHelper
    {
        public string masterCellAbsoluteAddress;
        public string masterFormula;
        public string masterReference;
    }
}
