/*
 * An owner-drawn tooltip that shows a bold title above a wrapped body at a fixed width of 300
 * pixels. The constructor measures both texts once. Popup passes the stored total size to the
 * tooltip, and Draw paints a border and the two texts into the areas measured earlier. Because it
 * derives from ShadowlessTooltip, the shadow removal also runs on each popup.
 */
using System.Drawing;
using System.Windows.Forms;
using AddinRibbon.Utils;

namespace AddinRibbon {
    /// <summary>
    /// Custom CustomToolTip control with auto size and auto wrap
    /// </summary>
    public class CustomToolTip : ShadowlessTooltip {
        private const int TTWidth = 300;
        private const int TitleMarging = 6;
        private const int BodyMarging = 6;
        private string Title;
        private string Body;

        private Size TTSize;
        private Size TitleSize;
        private Size BodySize;
        private readonly Font TitleFont = new Font("Segoe UI", 10f, FontStyle.Bold);
        private readonly Font BodyFont = new Font("Segoe UI", 10f, FontStyle.Regular);

        /// <summary>
        /// CustomToolTip constructor
        /// </summary>
        public CustomToolTip(string Title, string Body) : base() {
            this.Title = Title;
            this.Body = Body;

            OwnerDraw = true;

            Popup += OnPopup;
            Draw += OnDraw;

            // Both texts wrap at 300 - 2 * 6 = 288 pixels. WordBreak lets the measured height grow
            // beyond the proposed height of 1.
            TitleSize = TextRenderer.MeasureText(Title, TitleFont, new Size(TTWidth - TitleMarging * 2, 1), TextFormatFlags.WordBreak);
            BodySize = TextRenderer.MeasureText(Body, BodyFont, new Size(TTWidth - TitleMarging * 2, 1), TextFormatFlags.WordBreak);
            // For example, a 19-pixel title and a 38-pixel body give a height of 19 + 12 + 38 + 12
            // = 81 pixels.
            TTSize = new Size(TTWidth, TitleSize.Height + TitleMarging * 2 + BodySize.Height + BodyMarging * 2);
        }

        /// <summary>
        /// Popup, sets size of the control
        /// </summary>
        private void OnPopup(object sender, PopupEventArgs e) {
            e.ToolTipSize = TTSize;
        }

        /// <summary>
        /// OnDraw, draws title and body
        /// </summary>
        private void OnDraw(object sender, DrawToolTipEventArgs e) {
            var g = e.Graphics;
            g.FillRectangle(Brushes.White, e.Bounds);
            // The border rectangle is one pixel smaller so that its right and bottom edges fall
            // inside the bounds.
            g.DrawRectangle(Pens.LightGray, new Rectangle(e.Bounds.X, e.Bounds.Y, e.Bounds.Width - 1, e.Bounds.Height - 1));

            var Origin = new PointF(e.Bounds.X + TitleMarging, e.Bounds.Y + TitleMarging);
            var Area = new RectangleF(Origin, TitleSize);
            TextRenderer.DrawText(g, Title, TitleFont, Rectangle.Round(Area), Color.DimGray, TextFormatFlags.WordBreak);

            // The body starts one margin below the bottom of the title area.
            var BodyOrigin = new PointF(e.Bounds.X + BodyMarging, Area.Y + Area.Height + BodyMarging);
            var BodyArea = new RectangleF(BodyOrigin, BodySize);
            TextRenderer.DrawText(g, Body, BodyFont, Rectangle.Round(BodyArea), Color.DimGray, TextFormatFlags.WordBreak);
        }

        /// <summary>
        /// Extend SetToolTip to not allow controls without title & body to spawn tooltips
        /// </summary>
        public void SetToolTip(Control Control) {
            // This text is never drawn, because OnDraw paints Title and Body. It only has to be
            // non-empty for the tooltip to attach to the control.
            base.SetToolTip(Control, "placeholder");
        }
    }
}
