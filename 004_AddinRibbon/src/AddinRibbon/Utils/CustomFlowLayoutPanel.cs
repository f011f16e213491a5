using System.Windows.Forms;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Optionally swallows WM_MOUSEWHEEL so the panel does not scroll natively.
    /// </summary>
    class CustomFlowLayoutPanel : FlowLayoutPanel
    {
        public bool IgnoreMouseWheel { get; set; } = false;

        protected override void WndProc(ref Message m)
        {
            // this is a user control scenario there we want to make sure that
            // the native scroll won't work to avoid confusion / possible
            // incorrect usage (this is when user scrolls inside a panel)
            if (IgnoreMouseWheel && m.Msg == 0x20A /* mousewheel msg id */)
                return;
            else
                base.WndProc(ref m);
        }
    }
}
