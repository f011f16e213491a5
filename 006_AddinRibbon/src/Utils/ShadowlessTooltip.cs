/*
 * Each time the tooltip pops up, reads its native window handle through reflection and clears one
 * bit in that window's class style.
 */
using System;
using System.Reflection;
using System.Windows.Forms;

namespace AddinRibbon.Utils
{
    public class ShadowlessTooltip : ToolTip
    {
        public ShadowlessTooltip()
        {
            Popup += ApplyShadowlessStyle;
        }

        private void ApplyShadowlessStyle(object sender, PopupEventArgs e)
        {
            // ToolTip's Handle property is non-public, so reflection is needed to read it.
            var handle = (IntPtr)typeof(ToolTip).GetProperty("Handle", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(this);

            // Quitar el efecto sombra en la tabla del mensaje
            int actualStyle = WindowsUtils.GetClassLong(handle, -26);
            // Writes the style back only when the bit is set; all other bits are kept.
            if ((actualStyle & 0x00020000) == 0x00020000)
            {
                WindowsUtils.SetClassLong(handle, -26, actualStyle & ~0x00020000);
            }
        }
    }
}
