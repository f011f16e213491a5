/*
 * Stand-in for MahApps.Metro (the outside WPF library is not served by NuGet): MetroWindow, the
 * window class of 009's older windows, and TreeHelper.FindChild. Only the members those callers use.
 */
using System.Windows;
using System.Windows.Markup;
using System.Windows.Media;

[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls")]
[assembly: XmlnsDefinition("http://metro.mahapps.com/winfx/xaml/controls", "MahApps.Metro.Controls.Dialogs")]

namespace MahApps.Metro.Controls
{
    /// <summary>
    /// A plain WPF window; its dialogs (DialogManager) are shown as modal child windows.
    /// </summary>
    public class MetroWindow : Window
    {
    }

    public static class TreeHelper
    {
        /// <summary>
        /// Depth-first search of the visual tree below Parent for the first T, named ChildName when
        /// a name is given; null when there is none.
        /// </summary>
        public static T FindChild<T>(DependencyObject Parent, string ChildName) where T : DependencyObject
        {
            if (Parent == null)
                return null;

            int Count = VisualTreeHelper.GetChildrenCount(Parent);
            for (int i = 0; i < Count; i++)
            {
                DependencyObject Child = VisualTreeHelper.GetChild(Parent, i);
                if (Child is T Typed && (string.IsNullOrEmpty(ChildName) || (Child as FrameworkElement)?.Name == ChildName))
                    return Typed;

                T Found = FindChild<T>(Child, ChildName);
                if (Found != null)
                    return Found;
            }
            return null;
        }
    }
}
