/*
 * Draws a slider tick bar as a row of filled circles, evenly spaced and centred vertically, with
 * the first and last circle inset by Radius from each edge. Radius and TickRadius are dependency
 * properties, defaulting to 10 and 6, that are read at render time, and the circles use the
 * inherited Fill.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Alvavex.UI.CommonStyle
{
    public class B4TickBar : TickBar
    {
        [Bindable(true)]
        public double Radius
        {
            get => (double)GetValue(RadiusProperty);
            set => SetValue(RadiusProperty, value);
        }

        [Bindable(true)]
        public double TickRadius
        {
            get => (double)GetValue(TickRadiusProperty);
            set => SetValue(TickRadiusProperty, value);
        }

        public static readonly DependencyProperty RadiusProperty = DependencyProperty.Register(ala.bat.yq(), typeof(double), typeof(B4TickBar), new PropertyMetadata(10D));
        public static readonly DependencyProperty TickRadiusProperty = DependencyProperty.Register(ala.bat.yR(), typeof(double), typeof(B4TickBar), new PropertyMetadata(6D));

        protected override void OnRender(DrawingContext dc)
        {
            int ticksum = (int)(Maximum - Minimum);
            // Partial intervals are rounded up. Example: Minimum 0, Maximum 10 and TickFrequency 3
            // give 10 % 3 = 1, so there are 3 + 1 = 4 intervals. The loop then draws 5 circles,
            // the last at ActualWidth − Radius.
            int tickCount = ticksum % TickFrequency == 0 ? (int)(ticksum / TickFrequency) : (int)(ticksum / TickFrequency) + 1;
            double increment = (ActualWidth - (Radius * 2)) / tickCount;
            double tickY = ActualHeight / 2;
            double leftOffset = Radius;

            for (double i = 0; i <= tickCount; i++)
            {
                dc.DrawEllipse(Fill, null, new System.Windows.Point(leftOffset, tickY), TickRadius, TickRadius);
                leftOffset = leftOffset + increment;
            }
        }
    }
}
