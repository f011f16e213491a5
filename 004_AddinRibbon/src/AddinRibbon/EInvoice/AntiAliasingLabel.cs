/*
 * Label whose paint override draws its text anti-aliased at the top-left corner, ignoring
 * alignment and padding.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AddinRibbon.EInvoice
{
    /// <summary>
    /// A custom label that reimplements the Paint-Function
    /// </summary>
    public class AntiAliasingLabel : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            // Set before drawing, since the hints only affect calls made after them.
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, brush, 0, 0);
        }
    }
}
