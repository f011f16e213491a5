/*
 * A tick bar whose render override draws nothing, so no ticks appear.
 */
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Alvavex.UI.CommonStyle
{
    public class B4NoTickBar : TickBar
    {
        protected override void OnRender(DrawingContext dc) { }
    }
}
