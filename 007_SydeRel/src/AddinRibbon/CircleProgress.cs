/*
 * Shows wizard progress as a ring: a light gray full circle with a coloured arc over it, a
 * percentage in the middle and a step count below. UpdateProgress stores the step values and draws
 * a fresh bitmap, which becomes the picture box image. The label text is read from the resource
 * manager at construction.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Resources;
using System.Windows.Forms;

namespace AddinRibbon {
	public partial class CircleProgress : UserControl {
        public int HalfProgressWidth { get => ProgressWidth / 2; }
        [System.ComponentModel.Browsable(true)]
        public int CurrentStep { get; set; } = 0;
        [System.ComponentModel.Browsable(true)]
        public int ProgressMargin { get; set; } = 0;
        /// <summary>
        /// This is true only when CurrentStep equals TotalSteps exactly, and in that case the arc
        /// uses ProgressColorCompleted.
        /// </summary>
        public bool Completed { get => CurrentStep == TotalSteps; }
        [System.ComponentModel.Browsable(true)]
        public Color ProgressColor { get; set; } = Color.Black;
        [System.ComponentModel.Browsable(true)]
        public Color ProgressColorCompleted { get; set; } = Color.Green;
        [System.ComponentModel.Browsable(true)]
        public int ProgressWidth { get; set; } = 12;
        [System.ComponentModel.Browsable(true)]
        public int TotalSteps { get; set; } = 1;

        /// <summary>
        /// Initializes a new instance of the CircleProgress class.
        /// </summary>
        public CircleProgress(ResourceManager Manager) {
			InitializeComponent();

            ProgressLabel.Text = Manager.GetString("EInvoiceWizardProgressLabel");
            DoubleBuffered = true;
            // The bitmap is sized from these dimensions, so the ring is drawn at 125 by 125.
            ProgressCircle.Width = 125;
            ProgressCircle.Height = 125;
        }

        /// <summary>
        /// A TotalSteps of -1 keeps the previous total. Setting the properties alone does not
        /// redraw; only this method does.
        /// </summary>
        public void UpdateProgress(int CurrentStep, int TotalSteps = -1) {
            this.CurrentStep = CurrentStep;
            if (TotalSteps != -1) this.TotalSteps = TotalSteps;
            UpdateProgressBitmap();
        }

        private void UpdateProgressBitmap() {
            var Bitmap = new Bitmap(ProgressCircle.Width, ProgressCircle.Height);
            using (Graphics G = Graphics.FromImage(Bitmap)) {
                G.SmoothingMode = SmoothingMode.AntiAlias;
                G.CompositingQuality = CompositingQuality.HighQuality;
                G.InterpolationMode = InterpolationMode.HighQualityBicubic;
                G.SmoothingMode = SmoothingMode.HighQuality;
                G.PixelOffsetMode = PixelOffsetMode.HighQuality;
                G.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAliasGridFit;

                // For example, step 3 of 4 gives 0.75, a 270-degree sweep clockwise from the top
                // (-90 degrees) and the text 75%. Step 2 of 3 shows 66%, because the text is
                // truncated while the sweep is rounded to 240.
                var Per = CurrentStep / (float)TotalSteps;
                var MinSize = Math.Min(ProgressCircle.Width, ProgressCircle.Height);
                var Height = MinSize;
                var Width = MinSize;
                // With the defaults (margin 0, width 12), Start is 6 and the circle is 125 - 12 =
                // 113 across. The pen is centred on the path, so insetting by half its width keeps
                // the stroke inside the bitmap.
                var Start = ProgressMargin + HalfProgressWidth;
                using (Pen Pen = new Pen(Color.FromArgb(215, 215, 215), ProgressWidth)) {
                    G.DrawEllipse(Pen, Start, Start, Width - Start * 2, Height - Start * 2);
                }
                using (Pen Pen = new Pen((CurrentStep == TotalSteps ? ProgressColorCompleted : ProgressColor), ProgressWidth)) {
                    Pen.StartCap = LineCap.Flat;
                    Pen.EndCap = LineCap.Flat;
                    G.DrawArc(Pen, Start, Start, Width - Start * 2, Height - Start * 2, -90, (int)Math.Round(Per * 360));
                }
                string progressText = $"{(int)(Per * 100)}%";
                var progressTextFont = new Font("Segoe UI Semibold", 16);
                var progressSize = G.MeasureString(progressText, progressTextFont);
                // The percentage sits slightly above the centre and the step count near three
                // quarters of the height, so the two lines stack inside the ring.
                G.DrawString(progressText, progressTextFont, Brushes.Black, Convert.ToInt32(Width / 2 - progressSize.Width / 2), Convert.ToInt32(Height / 2 - progressSize.Height * 0.75));
                progressTextFont.Dispose();

                var stepText = $"{CurrentStep}/{TotalSteps}";
                var stepTextFont = new Font("Segoe UI", 12, FontStyle.Regular);
                var stepSize = G.MeasureString(stepText, stepTextFont);
                G.DrawString(stepText, stepTextFont, Brushes.Gray, Convert.ToInt32(Width / 2 - stepSize.Width / 2), Convert.ToInt32(Height * 3 / 4 - stepSize.Height * 0.9));
                stepTextFont.Dispose();
            }
            // Each update replaces the image with a newly created bitmap.
            var OldImage = ProgressCircle.Image;
            ProgressCircle.Image = Bitmap;
            OldImage?.Dispose();
        }
	}
}
