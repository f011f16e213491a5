/*
 * Removes the drop shadow Windows draws around tooltips: on every popup it finds the tooltip's
 * native window and clears the drop-shadow bit in its window class style.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace AddinRibbon {
    /// <summary>
    /// Tooltip class without default Windows 7 Shadow
    /// </summary>
    public class ShadowlessTooltip : ToolTip {
        /// <summary>
        /// Constructor
        /// </summary>
        public ShadowlessTooltip() : base() {
            Popup += OnPopup;
        }

        /// <summary>
        /// Event handler for Popup
        /// Gets windows tooltip class handle with reflection, removes shadow with native windows calls
        /// </summary>
        private void OnPopup(object sender, PopupEventArgs e) {
            // ToolTip does not expose its window handle publicly, so the non-public Handle
            // property is read by reflection.
            var Handle = (IntPtr)typeof(ToolTip).GetProperty("Handle", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(this);
            var ClassLongValue = WindowsUtils.GetClassLong(Handle, WindowsConstants.GCL_STYLE);

            // The class style is rewritten only while the bit is still set.
            if ((ClassLongValue & WindowsConstants.CS_DROPSHADOW) == WindowsConstants.CS_DROPSHADOW) {
                WindowsUtils.SetClassLong(Handle, WindowsConstants.GCL_STYLE, (ClassLongValue & ~WindowsConstants.CS_DROPSHADOW));
            }
        }
    }
}
