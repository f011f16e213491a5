/*
 * Draws a ring-shaped progress indicator into a bitmap and shows it in the designer's picture box,
 * under a localized caption. Callers pass the step count to UpdateProgress, which stores it and
 * redraws. The parameterless overload redraws with the current values, for example after a colour
 * or width property changes. Drawing takes its size from the picture box, so the 125 by 125 set in
 * the constructor fixes the bitmap size, and each redraw replaces and disposes the previous image.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Resources;
using System.Windows.Forms;
using kt;

namespace AddinRibbon.Utils
{
    public partial class CircleProgress : UserControl
    {
        [Browsable(true)]
        public int CurrentStep { get; set; }
        /// <summary>
        /// Empty space in pixels between the bitmap edge and the outer edge of the ring; defaults
        /// to 0.
        /// </summary>
        [Browsable(true)]
        public int ProgressMargin { get; set; } 
        [Browsable(true)]
        public Color ProgressColor { get; set; } = Color.Black;
        [Browsable(true)]
        public Color ProgressColorCompleted { get; set; } = Color.Green;
        [Browsable(true)]
        public int ProgressWidth { get; set; } = 12;
        /// <summary>
        /// Divisor for the fill fraction; it starts at 1, so a fresh control with CurrentStep 0
        /// draws an empty ring at 0 percent.
        /// </summary>
        [Browsable(true)]
        public int TotalSteps { get; set; } = 1;

        public int HalfProgressWidth { get { return ProgressWidth / 2; } }
        /// <summary>
        /// Only exact equality counts, so a CurrentStep beyond TotalSteps is not completed and
        /// keeps ProgressColor.
        /// </summary>
        public bool Completed { get { return CurrentStep == TotalSteps; } }

        public CircleProgress(ResourceManager Manager)
        {
            InitializeComponent();
            this.ProgressLabel.Text = Manager.GetString(qq.Db());
            this.DoubleBuffered = true;
            // UpdateProgressBitmap sizes its bitmap from these two values.
            this.ProgressCircle.Width = 125;
            this.ProgressCircle.Height = 125;
        }

        public void UpdateProgress(int CurrentStep, int TotalSteps = -1)
        {
            this.CurrentStep = CurrentStep;
            // -1 means keep the previous total, so a caller can advance the step alone.
            if(TotalSteps != -1)
            {
                this.TotalSteps = TotalSteps;
            }
            UpdateProgressBitmap();
        }

        public void UpdateProgress()
        {
            UpdateProgressBitmap();
        }

        /// <summary>
        /// Builds a new bitmap on each call and assigns it to the picture box; the previous image
        /// is disposed once replaced.
        /// </summary>
        private void UpdateProgressBitmap()
        {
            Bitmap b = new Bitmap(this.ProgressCircle.Width, this.ProgressCircle.Height);

            using (Graphics g = Graphics.FromImage(b))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.PixelOffsetMode = PixelOffsetMode.HighQuality;
                g.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                // Fraction of the ring to fill; for step 3 of 4 it is 0.75, which gives a 270
                // degree arc and a 75 percent label.
                float percent = (float)CurrentStep / (float)TotalSteps;

                int width;
                int height = 
                    width = Math.Min(ProgressCircle.Width, ProgressCircle.Height);
                // A pen is centred on its path, so insetting by half the pen width puts the ring's
                // outer edge exactly at ProgressMargin. With width 12 and margin 0 the ellipse
                // starts at 6 and spans 113 pixels in a 125 pixel box.
                int radMargin = ProgressMargin + HalfProgressWidth;

                using (Pen thinPen = new Pen(Color.FromArgb(215, 215, 215), ProgressWidth))
                {
                    // The light grey full ring is drawn first as the track, so the coloured arc
                    // drawn next lies on top of it.
                    g.DrawEllipse(thinPen, radMargin, radMargin, width - (radMargin * 2), height - (radMargin * 2));
                }
                using (Pen thickPen = new Pen(this.CurrentStep == this.TotalSteps ? this.ProgressColorCompleted : this.ProgressColor, ProgressWidth))
                {
                    thickPen.StartCap = LineCap.Flat;
                    thickPen.EndCap = LineCap.Flat;

                    // The arc starts at -90 degrees, the top, and a positive sweep runs clockwise;
                    // the sweep is rounded to whole degrees.
                    g.DrawArc(thickPen, radMargin, radMargin, width - (radMargin * 2), height - (radMargin * 2), -90, (int)Math.Round(percent*360));
                }

                string pctString = string.Format(qq.DC(), (int)(percent*100));
                Font pctFont = new Font(qq.Dc(), 16);
                SolidBrush pctBrush = new SolidBrush(this.ForeColor);

                SizeF pctSzF = g.MeasureString(pctString, pctFont);

                // Centred horizontally and raised by three quarters of its height above the
                // middle, which leaves room for the step text below.
                g.DrawString(
                    pctString, 
                    pctFont, 
                    pctBrush, 
                    Convert.ToInt32((width / 2) - (pctSzF.Width / 2)),
                    Convert.ToInt32((height / 2) - (pctSzF.Height * .75)));
                pctBrush.Dispose();
                pctFont.Dispose();
                
                string stepString = string.Format(qq.DD(), this.CurrentStep, this.TotalSteps);
                Font stepFont = new Font(qq.bd(), 12, FontStyle.Regular);

                SizeF stepSzF = g.MeasureString(stepString, stepFont);

                // Placed so that its bottom sits a little above the three-quarter height line of
                // the square.
                g.DrawString(
                    stepString,
                    stepFont, 
                    Brushes.Gray,
                    Convert.ToInt32((width / 2) - (stepSzF.Width / 2)),
                    Convert.ToInt32((height * 3 / 4) - (stepSzF.Height * .9)));
                stepFont.Dispose();
            }

            // The old image is disposed only after the new one is assigned, so the picture box
            // never holds a disposed image.
            Image oldImage = this.ProgressCircle.Image;
            this.ProgressCircle.Image = b;
            if (oldImage != null)
            {
                oldImage.Dispose();
            }
        }
    }
}
