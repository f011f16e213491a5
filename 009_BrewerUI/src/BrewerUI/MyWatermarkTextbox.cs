/*
 * A text box that shows WatermarkText as its tooltip-like hint while it is empty.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI
{
    public class MyWatermarkTextbox : TextBox
    {
        public static readonly DependencyProperty WatermarkTextProperty = DependencyProperty.Register("WatermarkText", typeof(string), typeof(MyWatermarkTextbox), new PropertyMetadata("", (d, e) => (d as MyWatermarkTextbox).ToolTip = e.NewValue));

        public string WatermarkText
        {
            get { return (string)GetValue(WatermarkTextProperty); }
            set { SetValue(WatermarkTextProperty, value); }
        }
    }
}
