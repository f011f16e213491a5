/*
 * Passes the font colors of text boxes in a shape collection to MapProcessColorHex. When a box's
 * whole-text color lies within the 0 to 0xFFFFFF RGB range, that one value is passed on. Otherwise
 * the text is split into tokens and each token's color is read, reporting a color when it changes
 * and once at the end. A ribbon collection type is also declared that hands its RibbonFactory to
 * the base class.
 */
using System;
using Microsoft.Office.Interop.Excel;

namespace ValbeVio
{
    [System.Security.Permissions.PermissionSet(System.Security.Permissions.SecurityAction.Demand, Name="FullTrust")]
	[Microsoft.VisualStudio.Tools.Applications.Runtime.StartupObjectAttribute(0)]
	public sealed partial class ThisAddIn : Microsoft.Office.Tools.AddInBase, AddinRibbon.Interfaces.IAlvavexPdfBrewerAddIn, AddinRibbon.Interfaces.IExcelAddIn, AddinRibbon.Interfaces.IEInvoiceAddIn, AddinRibbon.Interfaces.IExcelLayout
    {
        #region Event handling

        private void ProcessShapes(Microsoft.Office.Interop.Excel.Shapes Shapes)
        {
            foreach (Microsoft.Office.Interop.Excel.Shape Shape in Shapes)
            {
                // Shapes of other types are skipped.
                if (Shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
                {
                    var TextColor = (XlRgbColor)Shape.TextFrame.Characters().Font.Color;
                    // XlRgbColor is possible color including -4105, -4142
                    if ((int)TextColor > 0x00FFFFFF || (int)TextColor < 0)
                    {
                        var TextSplitted = Shape.TextFrame.Characters().Text.Split(new[] {'*', '.', '/', '(', ')', '{', '}', '[', ']', ' ', '-', '_'},
                            StringSplitOptions.RemoveEmptyEntries);
                        var Position = 0;
                        var Index = 0;
                        foreach (var Sub in TextSplitted)
                        {
                            // Characters takes a 1-based start, hence the +1; a token found at
                            // offset 4 gives Index 5.
                            Index = Shape.TextFrame.Characters().Text.IndexOf(Sub, Position) + 1;
                            if (!Convert.IsDBNull(Shape.TextFrame.Characters(Index, Sub.Length).Font.Color))
                            {
                                double SubColor = Shape.TextFrame.Characters(Index, Sub.Length).Font.Color;
                                // Only a non-negative color differing from the current one ends a
                                // run: the previous color is reported if it is a valid RGB value,
                                // then the token's color becomes current.
                                if (SubColor >= 0 && (int)SubColor != (int)TextColor)
                                {
                                    if ((int)TextColor >= 0 && (int)TextColor <= 0x00FFFFFF)
                                        MapProcessColorHex((int) TextColor);
                                    TextColor = (XlRgbColor)(int)SubColor;
                                }
                            }
                            // Position is the 0-based offset just past this token, so a repeated
                            // token is found at its next occurrence; "ab" at Index 5 gives
                            // Position 6.
                            Position = Index - 1 + Sub.Length;
                        }
                        // The loop never reports the final run, so it is reported here.
                        if ((int)TextColor >= 0 && (int)TextColor <= 0x00FFFFFF)
                            MapProcessColorHex((int) TextColor);
                    }
                    else
                        MapProcessColorHex(Shape.TextFrame.Characters().Font.Color);
                }
            }
        }

        #endregion
    }

    [System.Diagnostics.DebuggerNonUserCode()]
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("Microsoft.VisualStudio.Tools.Office.ProgrammingModel.dll", "15.0.0.0")]
    internal sealed class ThisRibbonCollection : Microsoft.Office.Tools.Ribbon.RibbonCollectionBase
    {
        
        /// <summary>
        /// Only forwards the factory to RibbonCollectionBase.
        /// </summary>
        internal ThisRibbonCollection(Microsoft.Office.Tools.Ribbon.RibbonFactory factory) : 
                base(factory)
        {
        }
    }
}
