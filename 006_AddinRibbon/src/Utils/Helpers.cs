using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Text;
using System.Windows.Forms;
using AddinRibbon.Exceptions;
using App.Strings;

namespace AddinRibbon.Utils
{
    /// <summary>
    /// Draws a ring progress indicator into a bitmap that is set on picProgress on every update.
    /// </summary>
    public class CircleProgress : UserControl
    {
        private IContainer components;
        private TableLayoutPanel tableLayoutMain;
        private Label lblProcesando;
        private TableLayoutPanel tableLayoutPicture;
        private PictureBox picProgress;

        // Defines the progress circle's color

        /// <summary>
        /// Color de la lina tanto de fondo cuando no este completo y el color de la linea con el progreso
        /// </summary>
        [Browsable(true)]
        public Color ProgressColor
        {
            get;
            set;
        } = Color.Black;

        /// <summary>
        /// Color de la linea con el progreso completo
        /// </summary>
        [Browsable(true)]
        public Color ProgressColorCompleted
        {
            get;
            set;
        } = Color.Green;

        /// <summary>
        /// Ancho de la linea
        /// </summary>
        [Browsable(true)]
        public int ProgressWidth
        {
            get;
            set;
        } = 12;

        /// <summary>
        /// La mitad del ancho de la linea
        /// </summary>
        public int HalfProgressWidth
        {
            get
            {
                return this.ProgressWidth / 2;
            }
        }

        /// <summary>
        /// La cantidad de pasos totales
        /// </summary>
        [Browsable(true)]
        public int TotalSteps
        {
            get;
            set;
        } = 1;

        /// <summary>
        /// La cantidad de pasos porcesados
        /// </summary>
        [Browsable(true)]
        public int CurrentStep
        {
            get;
            set;
        }

        [Browsable(true)]
        public int ProgressMargin
        {
            get;
            set;
        }

        /// <summary>
        /// True only when the two values are exactly equal; a CurrentStep beyond TotalSteps does
        /// not count as completed.
        /// </summary>
        public bool Completed
        {
            get
            {
                return this.CurrentStep == this.TotalSteps;
            }
        }

        /// <summary>
        /// Constructor de esta clase
        /// </summary>
        /// <param name="Manager">Ayuda a determinar el string que se usará del recurso de idioma en tipo de progreso en texto</param>
        public CircleProgress(System.Resources.ResourceManager Manager)
        {
            this.InitializeComponent();
            this.lblProcesando.Text = Manager.GetString("Procesando");
            this.DoubleBuffered = true;
            // The image box is fixed at 125 by 125 after InitializeComponent, overriding the 64 by
            // 221 designer size that the drawing relies on.
            _ = this.picProgress.Width = 125;
            _ = this.picProgress.Height = 125;
        }

        /// <summary>
        /// Actualiza la barra de progreso
        /// </summary>
        /// <param name="CurrentStep">El numero del paso actual</param>
        /// <param name="TotalSteps">El numero del paso total</param>
        public void UpdateProgress(int CurrentStep, int TotalSteps = -1)
        {
            this.CurrentStep = CurrentStep;
            // A value of -1 means "keep the current total"; any other value, including 0, replaces
            // it.
            if (TotalSteps != -1)
            {
                this.TotalSteps = TotalSteps;
            }
            this._UpdateProgress();
        }

        /// <summary>
        /// Actualiza la barra de progreso
        /// </summary>
        public void UpdateProgress()
        {
            this._UpdateProgress();
        }

        private void _UpdateProgress()
        {
            // Creates a bitmap and gets it's graphics context
            var bmp = new Bitmap(picProgress.Width, picProgress.Height);
            var oldImage = picProgress.Image;
            using (Graphics graph = Graphics.FromImage(bmp))
            {
                // Sets various properties that affect graphic quality
                graph.SmoothingMode = SmoothingMode.AntiAlias;
                graph.CompositingQuality = CompositingQuality.HighQuality;
                graph.InterpolationMode = InterpolationMode.HighQualityBicubic;
                graph.SmoothingMode = SmoothingMode.HighQuality;
                graph.PixelOffsetMode = PixelOffsetMode.HighQuality;
                graph.TextRenderingHint = TextRenderingHint.AntiAliasGridFit;

                // Fraction of the steps that are done
                float aux = this.TotalSteps == 0 ? 0f : (float)this.CurrentStep / this.TotalSteps;

                int width; // set width to the img width (square aspect ratio)
                // Uses the smaller side so that the ring stays circular.
                int height = width = Math.Min(picProgress.Width, picProgress.Height);

                // cuentas auxiliares
                int marginOffset = this.ProgressMargin + this.HalfProgressWidth;
                using (var pen1 = new Pen(Color.FromArgb(215, 215, 215), this.ProgressWidth))
                {
                    // Draw base elipse
                    graph.DrawEllipse(pen1, marginOffset, marginOffset, width - (marginOffset * 2), height - (marginOffset * 2));
                }
                // Switches to the completed colour on exact equality, the same rule as Completed.
                using (var pen2 = new Pen(this.CurrentStep == this.TotalSteps ? this.ProgressColorCompleted : this.ProgressColor, this.ProgressWidth))
                {
                    // To avoid wierd progressbar ends...
                    pen2.StartCap = LineCap.Flat;
                    pen2.EndCap = LineCap.Flat;

                    // Draws the progress bar
                    graph.DrawArc(pen2, marginOffset, marginOffset, width - (marginOffset * 2), height - (marginOffset * 2), -90, (int)Math.Round(aux * 360));
                }

                // This part writes the percentage and the step counters
                string Percentage = string.Format("{0}%", (int)(aux * 100));
                using (var fontPercentage = new Font("Microsoft JhengHei UI", 16))
                using (var brushPercentage = new SolidBrush(this.ForeColor))
                {
                    var orgPercentage = graph.MeasureString(Percentage, fontPercentage);
                    graph.DrawString(Percentage, fontPercentage, brushPercentage, Convert.ToInt32((width / 2) - (orgPercentage.Width / 2)), Convert.ToInt32((height / 2) - (orgPercentage.Height * 0.75)));
                }
                string Counters = string.Format("Procesado {0}/{1}", this.CurrentStep, this.TotalSteps);
                using (var fontCounters = new Font("Microsoft JhengHei UI", 12, FontStyle.Regular))
                {
                    var orgCounters = graph.MeasureString(Counters, fontCounters);
                    graph.DrawString(Counters, fontCounters, Brushes.Gray, Convert.ToInt32((width / 2) - (orgCounters.Width / 2)), Convert.ToInt32(((height * 3 / 4) - (orgCounters.Height * 0.9))));
                }
            }
            // APPLYING
            picProgress.Image = bmp;
            oldImage?.Dispose();
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.tableLayoutMain = new TableLayoutPanel();
            this.lblProcesando = new Label();
            this.picProgress = new PictureBox();
            this.tableLayoutPicture = new TableLayoutPanel();
            this.tableLayoutMain.SuspendLayout();
            ((ISupportInitialize)this.picProgress).BeginInit();
            this.tableLayoutPicture.SuspendLayout();
            this.SuspendLayout();
            // 
            // tableLayoutMain
            // 
            this.tableLayoutMain.AutoSize = true;
            this.tableLayoutMain.ColumnCount = 1;
            this.tableLayoutMain.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutMain.Controls.Add(this.lblProcesando, 0, 0);
            this.tableLayoutMain.Controls.Add(this.tableLayoutPicture, 0, 1);
            this.tableLayoutMain.Dock = DockStyle.Fill;
            this.tableLayoutMain.Location = new Point(0, 0);
            this.tableLayoutMain.Margin = new Padding(0);
            this.tableLayoutMain.Name = StringTable.Text210();
            this.tableLayoutMain.RowCount = 2;
            this.tableLayoutMain.RowStyles.Add(new RowStyle());
            this.tableLayoutMain.RowStyles.Add(new RowStyle());
            this.tableLayoutMain.Size = new Size(227, 273);
            this.tableLayoutMain.TabIndex = 0;
            // 
            // lblProcesando
            // 
            this.lblProcesando.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.lblProcesando.AutoSize = true;
            this.lblProcesando.Font = new Font("Microsoft JhengHei UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.lblProcesando.Location = new Point(0, 0);
            this.lblProcesando.Margin = new Padding(3);
            this.lblProcesando.Name = StringTable.Text211();
            this.lblProcesando.Size = new Size(227, 50);
            this.lblProcesando.TabIndex = 0;
            this.lblProcesando.Text = StringTable.Text212();
            this.lblProcesando.TextAlign = ContentAlignment.MiddleCenter;
            // 
            // picProgress
            // 
            this.picProgress.Anchor = AnchorStyles.Top | AnchorStyles.Bottom | AnchorStyles.Left | AnchorStyles.Right;
            this.picProgress.Location = new Point(78, 0);
            this.picProgress.Margin = new Padding(0);
            this.picProgress.Name = StringTable.Text213();
            this.picProgress.Size = new Size(64, 221);
            this.picProgress.SizeMode = PictureBoxSizeMode.AutoSize;
            this.picProgress.TabIndex = 1;
            this.picProgress.TabStop = false;
            // 
            // tableLayoutPicture
            // 
            this.tableLayoutPicture.AutoSize = true;
            this.tableLayoutPicture.ColumnCount = 3;
            this.tableLayoutPicture.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPicture.ColumnStyles.Add(new ColumnStyle());
            this.tableLayoutPicture.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.tableLayoutPicture.Controls.Add(this.picProgress, 1, 0);
            this.tableLayoutPicture.Dock = DockStyle.Fill;
            this.tableLayoutPicture.Location = new Point(3, 49);
            this.tableLayoutPicture.Margin = new Padding(0);
            this.tableLayoutPicture.Name = StringTable.Text214();
            this.tableLayoutPicture.RowCount = 1;
            this.tableLayoutPicture.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.tableLayoutPicture.Size = new Size(221, 221);
            this.tableLayoutPicture.TabIndex = 2;
            // 
            // CircleProgress
            // 
            this.AutoScaleDimensions = new SizeF(9F, 23F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.tableLayoutMain);
            this.Font = new Font("Microsoft JhengHei UI", 10.2F, FontStyle.Regular, GraphicsUnit.Point, 0);
            this.Name = StringTable.Text215();
            this.Size = new Size(125, 125);
            this.tableLayoutMain.ResumeLayout(false);
            this.tableLayoutMain.PerformLayout();
            ((ISupportInitialize)this.picProgress).EndInit();
            this.tableLayoutPicture.ResumeLayout(false);
            this.tableLayoutPicture.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }

    /// <summary>
    /// Enumeradores y metodos de extension para enumeradores
    /// </summary>
    public class EnumUtils
    {
        /// <summary>
        /// Devuelve la descripcion de un enumerador
        /// </summary>
        /// <param name="value">El enumerador para el cual se devolvera la descripcion</param>
        /// <returns>La descripcion del enumerador que proporciono el parametro</returns>
        public static string GetEnumDescription(Enum value)
        {
            // Falls back to ToString when the field has no DescriptionAttribute. A value that is
            // not a named member, such as combined flags, leaves GetField returning null.
            var attribute = (DescriptionAttribute[])value.GetType().GetField(value.ToString()).GetCustomAttributes(typeof(DescriptionAttribute), false);
            return attribute.Length > 0 ? attribute[0].Description : value.ToString();
        }
    }

    /// <summary>
    /// Excepcion que el add-in usa para instrucciones super-especificas
    /// </summary>
    public class LocalizedException : Exception
    {
        /// <summary>
        /// La causa del error
        /// </summary>
        private Reason Exception;

        /// <summary>
        /// Lista de propiedades para saber que administrador de recursos usar
        /// </summary>
        private static Dictionary<Reason, string> ReasonaForResource = new Dictionary<Reason, string>
        {
            { Reason.CannotSaveFile, "SaveFailure" },
            { Reason.Unknown, "UnknownIssue" }
        };

        /// <summary>
        /// Each reason that has a localized message needs an entry in ReasonaForResource; a reason
        /// without one falls back to ToString in GetLocalized.
        /// </summary>
        public enum Reason
        {
            /// <summary>
            /// Ocurre cuando no se puede guardar la data capturada
            /// </summary>
            CannotSaveFile,

            /// <summary>
            /// No identificado
            /// </summary>
            Unknown
        }

        /// <summary>
        /// The reason is logged when the exception is constructed, even if it is never thrown.
        /// </summary>
        public LocalizedException(Reason ExceptionReason)
        {
            this.Exception = ExceptionReason;
            QuickLogger.LogError(string.Format("{0}", ExceptionReason));
        }

        /// <summary>
        /// Obtiene el mensaje de error del recurso de idioma
        /// </summary>
        /// <param name="Manager">Gestor de recursos</param>
        /// <returns>El mensaje de error o 'e.ToString()' de no db encontrar</returns>
        public string GetLocalized(System.Resources.ResourceManager Manager)
        {
            string Exception = null;
            if (ReasonaForResource.ContainsKey(this.Exception))
            {
                Exception = Manager.GetString(ReasonaForResource[this.Exception]);
            }

            // A missing resource key or an empty string also falls back to the exception's
            // ToString.
            if (string.IsNullOrEmpty(Exception))
            {
                return this.ToString();
            }
            else
            {
                return Exception;
            }
        }
    }

    /// <summary>
    /// Ejecuta varios pasos en consecución y reporta el progreso mediante un callback
    /// </summary>
    public class ProgressStepper
    {
        /// <summary>
        /// Reporta el progreso al llamador
        /// </summary>
        private Action<int> ProgressUpdate;

        /// <summary>
        /// Polled before each step and once after the last one; a step already running is never
        /// interrupted.
        /// </summary>
        private Func<bool> HasCanceled;

        /// <summary>
        /// Pasos a procesar
        /// </summary>
        private List<Action> Steps = new List<Action>();

        /// <summary>
        /// Crea una nueva instancia de esta clase
        /// </summary>
        /// <param name="Report">Actualiza el progreso con un metodo</param>
        public ProgressStepper(Action<int> Report, Func<bool> CancelationPending)
        {
            ProgressUpdate = Report;
            HasCanceled = CancelationPending;
        }

        /// <summary>
        /// Añade un nuevo paso
        /// </summary>
        /// <param name="StepFn">El paso a añadir</param>
        public void AddStep(Action StepFn)
        {
            this.Steps.Add(StepFn);
        }

        /// <summary>
        /// Reproduce
        /// </summary>
        public void Play()
        {
            int Step = 0;
            int TotalSteps = Steps.Count;
            foreach (var Act in Steps)
            {
                // Progress is reported before the step runs, so the first report is already
                // 100/TotalSteps, for example 25 with four steps.
                Step++; // Se inicia en el paso 1
                if (this.HasCanceled())
                {
                    throw new CancelException(string.Format("Excepción con el paso {0}", Step));
                }
                this.ProgressUpdate((int)((double)(100 * Step) / TotalSteps));
                try
                {
                    QuickLogger.LogExecutionTime(Act, string.Format("{0}", Step));
                }
                catch (Exception o)
                {
                    QuickLogger.LogError(string.Format("Cnnot capture step #{0} data, error:{1}", Step, o));
                }
            }

            // A cancellation requested during the last step is still reported by throwing.
            if (this.HasCanceled())
            {
                throw new CancelException("Excepción al terminar los pasos a reproducir");
            }
        }
    }
}
