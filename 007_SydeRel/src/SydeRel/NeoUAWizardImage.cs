/*
 * Wizard page that asks for alternative text for one picture in a Word document and shows a
 * cropped preview of it. The constructor starts a background task that renders the range's
 * enhanced metafile into a bitmap 150 pixels high. It finds the empty margins by drawing the
 * picture over magenta and scanning inward from each edge, then crops a second, unfilled copy to
 * that box and posts the result back to the page's thread. ActivatePage selects the picture in
 * Word, and ExecuteAction passes the typed text to the SetImageAlt callback.
 */
using Microsoft.Office.Interop.Word;
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Reflection;
using System.Resources;
using System.Threading.Tasks;
using System.Windows.Forms;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;
using Task = System.Threading.Tasks.Task;

namespace SydeRel
{
    public class NeoUAWizardImage : NeoUAWizardPage
    {
        /// <summary>
        /// Word range holding the picture, used both to render the preview and to select the
        /// picture when the page is activated.
        /// </summary>
        readonly Range ImageRange;
        readonly Action<String> SetImageAlt;
        /// <summary>
        /// Preview bitmap written by the background task and then shown by the picture box.
        /// </summary>
        Bitmap Bmp;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.PictureBox TheBitmap;
        private System.Windows.Forms.TableLayoutPanel MasterTable;
        private NeoUAWizardHeader HeaderControl;
        private System.Windows.Forms.TableLayoutPanel TitleTable;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.TextBox ImageAltTextBox;

        public override bool Completed { get; internal set; }
        public override string Title { get; internal set; }

        public NeoUAWizardImage(ResourceManager Manager, Range ImageRange, Action<String> SetImageAlt)
        {
            this.ImageRange = ImageRange;
            this.SetImageAlt = SetImageAlt;

            Title = Manager.GetString("NeoUAWizardImageStep");

            InitializeComponent();
            HeaderControl.AdjustLanguage(Manager);
            TitleLabel.Text = Manager.GetString("NeoUAWizardImageLabel");

            // The preview is built off the calling thread, so the constructor returns before the
            // bitmap exists; the page can be shown with an empty picture box. The picture box is
            // filled on the page's own thread, through the context its controls were created in.
            var PageContext = System.Threading.SynchronizationContext.Current;
            Task.Run(() =>
            {
                // Fresh identifier used to tag the warning logged when no preview can be built.
                var guid = Guid.NewGuid();
                Bmp = GetBitmapOfRange(ImageRange);
                if (Bmp != null)
                {
                    PageContext.Post(_ =>
                    {
                        TheBitmap.Image = Bmp;
                        // Raising the minimum size to the bitmap size keeps the top-docked picture
                        // box from shrinking below the preview.
                        TheBitmap.MinimumSize = Bmp.Size;
                    }, null);
                }
                else
                {
                    AddinRibbon.Utils.QuickLogger.LogWarning($"Cannot get bitmap for image {guid}");
                }
            });
        }

        public override void ActivatePage()
        {
            ImageRange.Select();
            ImageAltTextBox.Focus();
        }

        public override void ExecuteAction()
        {
            SetImageAlt(ImageAltTextBox.Text);
        }

        void ImageAltTextChanged(object sender, EventArgs e)
        {
            // Only an empty box keeps the page incomplete.
            Completed = (ImageAltTextBox.Text.Length > 0);
            NotifyWizard();
        }

        /// <summary>
        /// Returns a trimmed preview of the range, or null when nothing but background is found. It
        /// reads EnhMetaFileBits as a byte array, and the try/finally disposes the four
        /// intermediate images while only Result is handed back.
        /// </summary>
        private Bitmap GetBitmapOfRange(Range Item)
        {
            Bitmap BmpTemp = null;
            Bitmap BmpOnMagenta = null;
            Bitmap BmpUnfilled = null;
            Metafile META = null;
            Bitmap Result = null;

            try
            {
                dynamic MetaFileBits = Item.EnhMetaFileBits;
                byte[] bytes = MetaFileBits;
                META = new Metafile(new MemoryStream(bytes));
                var h = 150;
                // Width keeps the metafile's aspect ratio at a fixed height of 150 using integer
                // division: a 400 by 200 metafile gives 150 * 400 / 200 = 300, and a 333 by 200
                // one gives 49950 / 200 = 249.
                var w = (h * META.Width) / META.Height;
                BmpTemp = new Bitmap(new MemoryStream(bytes));

                // get bitmap with alpha channel
                BmpOnMagenta = new Bitmap(w, h);
                using (var gfx = Graphics.FromImage(BmpOnMagenta))
                {
                    // The magenta fill shows through wherever the picture is transparent, so empty
                    // margins become detectable; any picture pixel that is exactly magenta is
                    // treated as background too.
                    gfx.FillRectangle(Brushes.Magenta, new RectangleF(0, 0, w, h));
                    gfx.DrawImage(BmpTemp, new RectangleF(0, 0, w, h));
                }

                // detect empty borders
                var data = BmpOnMagenta.LockBits(
                    new Rectangle(0, 0, BmpOnMagenta.Width, BmpOnMagenta.Height),
                    ImageLockMode.ReadOnly, BmpOnMagenta.PixelFormat);
                var LeftBorder = 0;
                var RightBorder = w;
                var TopBorder = 0;
                var BottomBorder = h;
                var bgColor = Color.Magenta;
                // new Bitmap(w, h) defaults to 32 bits per pixel with bytes stored as blue, green,
                // red, alpha, which is why pPixel[0], [1] and [2] are compared to B, G and R.
                var bitsPerPixel = Image.GetPixelFormatSize(data.PixelFormat);

                unsafe
                {
                    byte* scan0 = (byte*)data.Scan0.ToPointer();
                    // Each of the four scans moves its border past every row or column made purely
                    // of magenta and stops at the first one holding any other pixel.
                    for (int j = 0; j < data.Height; ++j)
                    {
                        bool IsBreak = false;
                        for (int i = 0; i < data.Width; ++i)
                        {
                            byte* pPixel = scan0 + j * data.Stride + i * (bitsPerPixel / 8);
                            if (pPixel[0] != bgColor.B || pPixel[1] != bgColor.G || pPixel[2] != bgColor.R)
                            {
                                IsBreak = true;
                                break;
                            }
                        }
                        if (IsBreak) break;
                        else TopBorder++;
                    }
                    // Scanning up from the last row: if rows 149 down to 140 are empty,
                    // BottomBorder falls from 150 to 140, an exclusive bound, so with TopBorder 10
                    // the height is 130.
                    for (int j = data.Height - 1; j >= 0; --j)
                    {
                        bool IsBreak = false;
                        for (int i = 0; i < data.Width; ++i)
                        {
                            byte* pPixel = scan0 + j * data.Stride + i * (bitsPerPixel / 8);
                            if (pPixel[0] != bgColor.B || pPixel[1] != bgColor.G || pPixel[2] != bgColor.R)
                            {
                                IsBreak = true;
                                break;
                            }
                        }
                        if (IsBreak) break;
                        else BottomBorder--;
                    }
                    // Columns are walked the same way for the left and right borders; RightBorder,
                    // like BottomBorder, ends as an exclusive bound.
                    for (int i = 0; i < data.Width; ++i)
                    {
                        bool IsBreak = false;
                        for (int j = 0; j < data.Height; ++j)
                        {
                            byte* pPixel = scan0 + j * data.Stride + i * (bitsPerPixel / 8);
                            if (pPixel[0] != bgColor.B || pPixel[1] != bgColor.G || pPixel[2] != bgColor.R)
                            {
                                IsBreak = true;
                                break;
                            }
                        }
                        if (IsBreak) break;
                        else LeftBorder++;
                    }
                    for (int i = data.Width - 1; i >= 0; --i)
                    {
                        bool IsBreak = false;
                        for (int j = 0; j < data.Height; ++j)
                        {
                            byte* pPixel = scan0 + j * data.Stride + i * (bitsPerPixel / 8);
                            if (pPixel[0] != bgColor.B || pPixel[1] != bgColor.G || pPixel[2] != bgColor.R)
                            {
                                IsBreak = true;
                                break;
                            }
                        }
                        if (IsBreak) break;
                        else RightBorder--;
                    }

                    BmpOnMagenta.UnlockBits(data);

                    // A second render without the magenta fill keeps transparent areas transparent
                    // in the preview.
                    BmpUnfilled = new Bitmap(w, h);
                    using (var gfx = Graphics.FromImage(BmpUnfilled))
                    {
                        gfx.DrawImage(BmpTemp, new RectangleF(0, 0, w, h));
                    }
                    var NewWidth = RightBorder - LeftBorder;
                    var NewHeight = BottomBorder - TopBorder;
                    // A fully magenta image runs TopBorder up to h and BottomBorder down to 0,
                    // giving a non-positive size, and the method then returns null.
                    if (NewWidth <= 0 || NewHeight <= 0)
                    {
                        var NextPara = Item.Next(Missing.Value, Missing.Value);
                        if (NextPara != null)
                        {
                            if (String.IsNullOrWhiteSpace(NextPara.Paragraphs[1].Range.Text))
                            {
                                var PrevPara = Item.Previous(Missing.Value, Missing.Value);
                                if (PrevPara != null)
                                {
                                    var f = PrevPara.Paragraphs[1].Range.Text;
                                }
                            }
                        }
                        Result = null;
                    }
                    else
                    {
                        Result = new Bitmap(RightBorder - LeftBorder, BottomBorder - TopBorder);
                        using (var gfx = Graphics.FromImage(Result))
                        {
                            // Drawing at the negative border offsets shifts the uncropped render
                            // so the top-left of the content lands at 0, 0, and everything outside
                            // the new size is clipped.
                            gfx.DrawImage(BmpUnfilled, -LeftBorder, -TopBorder);
                        }
                    }
                }
            }
            finally
            {
                META.Dispose();
                BmpTemp.Dispose();
                BmpOnMagenta.Dispose();
                BmpUnfilled.Dispose();
            }
            return Result;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.MasterTable = new System.Windows.Forms.TableLayoutPanel();
            this.HeaderControl = new SydeRel.NeoUAWizardHeader();
            this.TitleTable = new System.Windows.Forms.TableLayoutPanel();
            this.TitleLabel = new System.Windows.Forms.Label();
            this.ImageAltTextBox = new System.Windows.Forms.TextBox();
            this.TheBitmap = new System.Windows.Forms.PictureBox();
            this.MasterTable.SuspendLayout();
            this.TitleTable.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TheBitmap)).BeginInit();
            this.SuspendLayout();
            // 
            // MasterTable
            // 
            this.MasterTable.ColumnCount = 1;
            this.MasterTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterTable.Controls.Add(this.HeaderControl, 0, 0);
            this.MasterTable.Controls.Add(this.TitleTable, 0, 1);
            this.MasterTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MasterTable.Location = new System.Drawing.Point(0, 0);
            this.MasterTable.Name = "MasterTable";
            this.MasterTable.RowCount = 2;
            this.MasterTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterTable.Size = new System.Drawing.Size(257, 541);
            this.MasterTable.TabIndex = 0;
            // 
            // HeaderControl
            // 
            this.HeaderControl.AutoSize = true;
            this.HeaderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HeaderControl.Location = new System.Drawing.Point(3, 3);
            this.HeaderControl.Name = "HeaderControl";
            this.HeaderControl.Size = new System.Drawing.Size(251, 1);
            this.HeaderControl.TabIndex = 0;
            // 
            // TitleTable
            // 
            this.TitleTable.ColumnCount = 1;
            this.TitleTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.TitleTable.Controls.Add(this.TitleLabel, 0, 0);
            this.TitleTable.Controls.Add(this.ImageAltTextBox, 0, 1);
            this.TitleTable.Controls.Add(this.TheBitmap, 0, 2);
            this.TitleTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitleTable.Location = new System.Drawing.Point(3, 9);
            this.TitleTable.Name = "TitleTable";
            this.TitleTable.RowCount = 3;
            this.TitleTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TitleTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TitleTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.TitleTable.Size = new System.Drawing.Size(251, 529);
            this.TitleTable.TabIndex = 1;
            // 
            // TitleLabel
            // 
            this.TitleLabel.AutoSize = true;
            this.TitleLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitleLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleLabel.Location = new System.Drawing.Point(3, 3);
            this.TitleLabel.Margin = new System.Windows.Forms.Padding(3, 3, 3, 13);
            this.TitleLabel.Name = "TitleLabel";
            this.TitleLabel.Size = new System.Drawing.Size(245, 69);
            this.TitleLabel.TabIndex = 0;
            this.TitleLabel.Text = "Geben Sie bitte die Beschreibung für das ausgewählte Bild ein:";
            // 
            // ImageAltTextBox
            // 
            this.ImageAltTextBox.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ImageAltTextBox.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ImageAltTextBox.Location = new System.Drawing.Point(3, 88);
            this.ImageAltTextBox.Name = "ImageAltTextBox";
            this.ImageAltTextBox.Size = new System.Drawing.Size(245, 30);
            this.ImageAltTextBox.TabIndex = 0;
            this.ImageAltTextBox.TextChanged += new System.EventHandler(this.ImageAltTextChanged);
            // 
            // TheBitmap
            // 
            this.TheBitmap.Dock = System.Windows.Forms.DockStyle.Top;
            this.TheBitmap.Location = new System.Drawing.Point(3, 144);
            this.TheBitmap.Margin = new System.Windows.Forms.Padding(3, 23, 3, 3);
            this.TheBitmap.Name = "TheBitmap";
            this.TheBitmap.Size = new System.Drawing.Size(245, 50);
            this.TheBitmap.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.TheBitmap.TabIndex = 4;
            this.TheBitmap.TabStop = false;
            // 
            // NeoUAWizardImage
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MasterTable);
            this.Name = "NeoUAWizardImage";
            this.Size = new System.Drawing.Size(257, 541);
            this.MasterTable.ResumeLayout(false);
            this.MasterTable.PerformLayout();
            this.TitleTable.ResumeLayout(false);
            this.TitleTable.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.TheBitmap)).EndInit();
            this.ResumeLayout(false);

        }
    }
}
