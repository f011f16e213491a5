/*
 * A WinForms label that paints its own text with anti-aliasing and high-quality compositing,
 * drawing Text in ForeColor and Font from the top-left corner.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AddinRibbon.EInvoice
{
    public class AntiAliasingLabel : Label
    {
        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
            e.Graphics.CompositingQuality = CompositingQuality.HighQuality;
            using (var brush = new SolidBrush(ForeColor))
                e.Graphics.DrawString(Text, Font, brush, 0, 0);
        }
    }
}
