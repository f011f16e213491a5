/*
 * Windows Forms label that paints a rounded rectangle in RoundBackColor behind its text. OnPaint
 * lets the base label paint, fills and outlines the path from GetRoundRectangle over it, and then
 * draws the text again on top.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.ComponentModel;

namespace AddinRibbon
{
    public class RoundLabel : Label
    {
        /// <summary>
        /// Used as the width and height of each corner arc, so it is the arc's diameter in pixels.
        /// </summary>
        [Browsable(true)]
        public int CornerRadius { get; set; } = 15;
        [Browsable(true)]
        public Color RoundBackColor { get; set; }

        public RoundLabel()
        {
            // Avoids flicker from painting the base label, the shape and the text one after
            // another.
            this.DoubleBuffered = true;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            using (GraphicsPath path = GetRoundRectangle(this.ClientRectangle))
            {
                e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

                using (SolidBrush brush = new SolidBrush(RoundBackColor))
                {
                    e.Graphics.FillPath(brush, path);
                }

                using (Pen pen = new Pen(RoundBackColor, 1))
                {
                    e.Graphics.DrawPath(pen, path);
                }
                // Drawn last because the fill has covered whatever the base label painted.
                TextRenderer.DrawText(e.Graphics, Text, Font, ClientRectangle, ForeColor);
            }
        }

        /// <summary>
        /// Four arcs starting at the top-left (start angles 180, 270, 0, 90), joined by straight
        /// edges through CloseAllFigures. The right and bottom arcs are inset by BorderSize so the
        /// one-pixel outline stays inside the client area; the caller disposes the returned path.
        /// </summary>
        private GraphicsPath GetRoundRectangle(Rectangle Rect)
        {
            int BorderSize = 1;
            GraphicsPath path = new GraphicsPath();
            path.AddArc(Rect.X, Rect.Y, CornerRadius, CornerRadius, 180, 90);
            path.AddArc(Rect.X + Rect.Width - CornerRadius - BorderSize, Rect.Y, CornerRadius, CornerRadius, 270, 90);
            path.AddArc(Rect.X + Rect.Width - CornerRadius - BorderSize, Rect.Y + Rect.Height - CornerRadius - BorderSize, CornerRadius, CornerRadius, 0, 90);
            path.AddArc(Rect.X, Rect.Y + Rect.Height - CornerRadius - BorderSize, CornerRadius, CornerRadius, 90, 90);
            path.CloseAllFigures();
            return path;
        }
    }
}
