/*
 * A tooltip whose Popup handler reads the window handle from a non-public ToolTip property by
 * reflection and clears the drop-shadow bit in the window class style. The class style belongs to
 * the window class, so the change reaches every window of that class.
 */
using System;
using System.Windows.Forms;
using kt;

namespace AddinRibbon.Utils
{
    public class ShadowlessTooltip : ToolTip
    {
        public ShadowlessTooltip()
        {
            Popup += new PopupEventHandler(this.OnPopup);
        }

        private void OnPopup(object sender, PopupEventArgs e)
        {
            IntPtr handle = (IntPtr)typeof(ToolTip).GetProperty(qq.Dl(), System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.Instance).GetValue(this);

            // Get the tooltip class style
            var classStyle = WindowsUtils.GetClassLong(handle, WindowsUtils.ClassLongFlags.GCL_STYLE);

            // Disable the close shadow style if present (CS_DROPSHADOW = 0x20000)
            if ((classStyle & 0x20000) == 0x20000)
                WindowsUtils.SetClassLong(handle, WindowsUtils.ClassLongFlags.GCL_STYLE, classStyle & ~0x20000);
        }
    }
}
