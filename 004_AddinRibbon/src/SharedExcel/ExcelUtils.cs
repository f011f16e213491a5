/*
 * Small helpers on the Excel host: leaving cell editing mode and colour conversion.
 */
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Application = Microsoft.Office.Interop.Excel.Application;

namespace SharedExcel
{
    public static class ExcelUtils
    {
        /// <summary>
        /// Excel refuses most object model calls while a cell is being edited; a refused no-op
        /// call shows that mode, and Enter ends it.
        /// </summary>
        public static void RemoveEditingMode(this Application Application)
        {
            try
            {
                Application.Interactive = Application.Interactive;
            }
            catch (COMException)
            {
                SendKeys.SendWait("{ENTER}");
            }
        }

        /// <summary>0xRRGGBB as Excel's 0xBBGGRR.</summary>
        public static int ToBGR24(int RGB)
        {
            return (RGB & 0xFF) << 16 | (RGB & 0xFF00) | (RGB >> 16 & 0xFF);
        }
    }
}
