using System.Windows.Controls;

namespace Alvavex.UI.Neo
{
    /// <summary>
    /// A check box that also takes the undetermined (null) state, for settings that differ across
    /// the selected items. Its XAML users only style it.
    /// </summary>
    public class ThreeStateCheckBox : CheckBox
    {
        public ThreeStateCheckBox()
        {
            IsThreeState = true;
        }
    }
}
