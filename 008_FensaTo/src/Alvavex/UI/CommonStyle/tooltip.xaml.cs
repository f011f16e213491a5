/*
 * Handles Opened for both tooltip styles. It finds where the target's horizontal centre, moved 10
 * px left, lies in the tooltip's coordinates and stores that position as the left side of a
 * Thickness in Tag.
 */
using System.Windows;
using System.Windows.Controls;

namespace Alvavex.UI.CommonStyle
{
    public partial class AlvavexTooltip : ResourceDictionary
    {
        private void ToolTipOpenedHandler(object sender, RoutedEventArgs e)
        {
            var tip = (ToolTip)sender;
            var target = tip.PlacementTarget;
            double XOffset = 0;
            if (target is FrameworkElement fe)
            {
                XOffset = fe.ActualWidth / 2;
            }

            // For an 80 px target, the point (30, 0) is translated; a target that is not a
            // FrameworkElement uses −10. The bottom value of −2.4 is fixed.
            var position = target.TranslatePoint(new Point(-10 + XOffset, 0), tip);
            tip.Tag = new Thickness(position.X, 0, 0, -2.4);
        }
    }
}
