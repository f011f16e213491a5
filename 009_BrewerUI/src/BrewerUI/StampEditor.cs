/*
 * The stamp editor dialog that the old stamps page (ProfileStamp) opens for one stamp: a window
 * around the current generation's stamp editor page. Done accepts the edits; a window closed
 * otherwise leaves ResultAccepted false, and ProfileStamp then restores the stamp.
 */
using System.Windows;
using BrewerUI.EditorPages;

namespace BrewerUI
{
    public class StampEditor : Window
    {
        public bool ResultAccepted { get; private set; }

        public StampEditor(ref Stamp Stamp)
        {
            var Page = new PageStampEditor(Stamp, Steps => { ResultAccepted = true; Close(); });
            Title = Page.LocalizedTitle;
            Content = Page;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
    }
}
