/*
 * Layout options for a list view: the scroll axis, vertical at 0 by default, and how spacing is
 * spread among the items.
 */
using BrewerUI.EditorPages;
using BrewerUI.Localization;
using System.Runtime.CompilerServices;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.Utils
{
    public enum ScrollDirection
    {
        Vertical = 0,
        Horizontal = 1
    };

    public enum SpacingMode
    {
        None,
        Uniform,
        BetweenItemsOnly,
        StartAndEndOnly
    };


}
