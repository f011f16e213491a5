/*
 * Recolours the text of a selected range to one colour and remembers each cell's previous font
 * colour. Selections over 70 cells instead cancel selection tracking. Otherwise the handler is
 * detached only if some cell has text, and the range and colour map are kept in oldRange and
 * oldColorMap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Office = Microsoft.Office.Core;
using Excel = Microsoft.Office.Interop.Excel;
using AddinRibbon.Interfaces;
using System.Windows.Forms;

namespace ValbeVio
{
    public sealed partial class ThisAddIn : IAlvavexPdfBrewerAddIn, IExcelAddIn, IEInvoiceAddIn, IExcelLayout
    {
        void IExcelLayout.SearchKey(Microsoft.Office.Interop.Excel.Range Sel)
        {
            Selection = Sel;
            Dictionary<long, List<int>> allInstance = new Dictionary<long, List<int>>();
            // Counts all cells, blank ones included, so 71 empty cells still take this early exit.
            if (Selection.Count > 70)
            {
                CancelSelectionEvent?.Invoke();
                Excel.DocEvents_SelectionChangeEventHandler eve = SelectionEvent;
                dynamic sheet = Application.ActiveSheet;
                sheet.SelectionChange -= eve;

                SelectionEvent = null;
                SelectionEventColor = Color.White;
                return;
            }
            bool AllBlank = true;
            // Packs the colour as Excel expects, red lowest: R=255, G=0, B=0 gives 255.
            Excel.XlRgbColor TextColor = (Excel.XlRgbColor)
                     (Color.B << 16 | Color.G << 8 | Color.R);
            // Counts every enumerated cell, blanks included, so values are 1-based positions
            // within the selection rather than worksheet rows.
            int RowIndex = 1;
            foreach (Excel.Range cell in Sel)
            {
                if (!string.IsNullOrEmpty(cell.Text))
                {
                    if(AllBlank)
                    {
                        AllBlank = false;
                    }
                    // Groups positions by original colour: red text in positions 1 and 3 gives
                    // {red: [1, 3]}.
                    if (allInstance.TryGetValue((long)cell.Font.Color, out List<int> rows))
                    {
                        rows.Add(RowIndex);
                    }
                    else
                    {
                        allInstance.Add((long)cell.Font.Color, new List<int>() { RowIndex });
                    }
                    cell.Font.Color = TextColor;
                    SelectionEventColor = Color.White;
                    Complete(() => cell.Font.Color != Convert.ToInt64(TextColor));
                }
                RowIndex++;
            }

            // An all-blank selection keeps the handler attached and leaves the stored range and
            // map unchanged.
            if (!AllBlank)
            {
                Excel.DocEvents_SelectionChangeEventHandler eve = SelectionEvent;
                dynamic sheet = Application.ActiveSheet;
                sheet.SelectionChange -= eve;

                SelectionEvent = null;
                oldRange = Selection;
                oldColorMap = allInstance;
            }
        }
    }
}
