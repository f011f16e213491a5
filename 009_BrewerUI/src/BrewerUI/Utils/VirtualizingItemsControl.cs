using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace BrewerUI.Utils
{
    public class VirtualizingItemsControl : ItemsControl
    {
        public VirtualizingItemsControl()
        {
            // Virtualising panel so only visible items get containers, which keeps long lists
            // fast.
            ItemsPanel = new ItemsPanelTemplate(new FrameworkElementFactory(typeof(VirtualizingStackPanel)));

            string Xaml = ala.bat.VO();

            // The template supplies the scroll viewer that virtualisation needs to work.
            this.Template = (ControlTemplate)XamlReader.Parse(Xaml);

            // Item-based scrolling is required for the panel to virtualise.
            ScrollViewer.SetCanContentScroll(this, true);

            ScrollViewer.SetVerticalScrollBarVisibility(this, ScrollBarVisibility.Auto);

            ScrollViewer.SetHorizontalScrollBarVisibility(this, ScrollBarVisibility.Auto);

            VirtualizingPanel.SetCacheLengthUnit(this, VirtualizationCacheLengthUnit.Page);

            // Keeps one page of realised items before and after the visible area.
            VirtualizingPanel.SetCacheLength(this, new VirtualizationCacheLength(1));

            VirtualizingPanel.SetIsVirtualizingWhenGrouping(this, true);
        }
    }

    public struct ItemRange
    {
        public int StartIndex { get; }
        public int EndIndex { get; }

        public ItemRange(int startIndex, int endIndex)
        {
            StartIndex = startIndex;
            EndIndex = endIndex;
        }

        /// <summary>
        /// Both ends are inclusive, so a range of 2 to 4 holds three items.
        /// </summary>
        public bool Contains(int itemIndex)
        {
            return itemIndex >= StartIndex && itemIndex <= EndIndex;
        }
    }
}
