/*
 * Draws slider ticks as small dots rather than lines, one dot per TickFrequency step starting at
 * the left edge.
 */
using System.Windows;
using System.Windows.Media;
using System.Windows.Controls.Primitives;

namespace Alvavex.UI.CommonStyle
{
    public class AlvavexTickBar : TickBar
    {
        protected override void OnRender(DrawingContext dc)
        {
            int range = (int)(Maximum - Minimum);
            // The count is the number of whole steps in the range, the loop includes
            // count, and spacing is cut to whole pixels. With Minimum 0, Maximum 10, TickFrequency
            // 2 and width 200, count is 5 and spacing is 40, giving six dots at 0, 40, …, 200.
            int count = (int)(range / TickFrequency);
            int spacing = (int)(ActualWidth * TickFrequency / range);
            Brush brush = Fill;
            Pen pen = new Pen(brush, 0.5);

            for(int i = 0; i <= count; ++i)
            {
                dc.DrawEllipse(brush, pen, new Point(spacing * i, 1.5), 1, 1);
            }
        }
    }
}
