/*
 * A text box with a hint text (WatermarkText), shown as its tooltip.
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
