/*
 * Recolors the text of the non-blank cells in a selection and remembers each cell's previous font
 * color so it can be restored later. Selections starting below row 70 instead cancel color
 * selection and detach the sheet's selection handler.
 */
using System;
using System.Collections.Generic;
using AddinRibbon.Interfaces;
using Excel = Microsoft.Office.Interop.Excel;
using Color = System.Drawing.Color;

namespace ValbeVio {
    public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout {
        public void ColorSelectedCells(Excel.Range Sel, Color Color, Action<Func<bool>> Complete) {
            dynamic Selection = Sel;
            var oldColorMap = new Dictionary<long, List<int>>();

            // Row is the first row of the range, so only the range's starting row is tested here.
            if (Selection.Row > 70)
            {
                CancelSelectionEvent?.Invoke();

                var sheet = Application.ActiveSheet;

                sheet.SelectionChange -= SelectionEvent;
                SelectionEvent = null;
                SelectionEventColor = Color.White;
                return;
            }


            var allBlank = true;
            // Excel stores colors as R + G*256 + B*65536, so pure red (255,0,0) becomes 255.
            var TextColor = (Excel.XlRgbColor) (Color.B << 16 | Color.G << 8 | Color.R);
            // This counts cells in the order the range is enumerated, starting at 1, including
            // blank ones. It is not the worksheet row.
            var row = 1;
            foreach (Excel.Range cell in Sel)
            {
                if (!string.IsNullOrEmpty(cell.Text))
                {
                    if (allBlank)
                    {
                        allBlank = false;
                    }

                    // Positions are grouped by their previous font color, so each old color maps
                    // to every cell that had it.
                    if (oldColorMap.TryGetValue((long)cell.Font.Color, out var rows))
                    {
                        rows.Add(row);
                    }
                    else
                    {
                        oldColorMap.Add((long)cell.Font.Color, new List<int> {row});
                    }
                    cell.Font.Color = TextColor;
                    SelectionEventColor = Color.White;
                    // The callback can check whether this cell's color differs from the target
                    // color.
                    Complete(()=>cell.Font.Color != Convert.ToInt64(TextColor));

                }

                row++;
            }

            // If every cell is blank, nothing is stored and the selection handler stays attached.
            if (!allBlank)
            {
                Application.ActiveSheet.Cells(Selection.Row, Selection.Column).Select();
                var sheet = Application.ActiveSheet;

                sheet.SelectionChange -= SelectionEvent;
                SelectionEvent = null;
                oldRange = Selection;
                this.oldColorMap = oldColorMap;
            }
        }
    }
}
