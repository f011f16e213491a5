/*
 * Steps through a list of wizard pages one at a time. The current page sits in the top cell of a
 * two-row table, and the bottom row holds the navigation footer. Start must be called first: it
 * stores the pages and shows page 0 through MoveToNext. Each forward move runs the outgoing page's
 * action, moves the PropertyChanged subscription to the incoming page and refreshes the footer.
 * Moving forward from the last page runs its action, sets Finished and invokes the close callback,
 * while backward moves run no action.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using System.Drawing;
using System.Resources;
using System.Text;
using System.Windows.Forms;
using System.Windows.Forms.Layout;
using System.Runtime.Remoting.Contexts;

namespace SydeRel
{
    public class NeoUAWizard : UserControl
    {
        /// <summary>
        /// Set to true only when Next is pressed on the last page; Start resets it to false.
        /// </summary>
        public bool Finished { get; internal set; }

        /// <summary>
        /// Invoked once the last page's action has run.
        /// </summary>
        private Action Close = null;
        /// <summary>
        /// Supplies the arrow bitmaps and the localized footer texts.
        /// </summary>
        private ResourceManager Manager;

        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.TableLayoutPanel MasterLayout;
        private System.Windows.Forms.TableLayoutPanel NavigationFooterTable;
        private System.Windows.Forms.Label FakeHorizontalLine;
        private System.Windows.Forms.Label NavigationNextLabel;
        private System.Windows.Forms.TableLayoutPanel NavigatorNextPanel;
        private System.Windows.Forms.PictureBox NavigationNextPicture;
        private System.Windows.Forms.TableLayoutPanel NavigatorPreviousPanel;
        private System.Windows.Forms.Label NavigationPreviousLabel;
        private System.Windows.Forms.PictureBox NavigationPreviousPicture;
        private System.Windows.Forms.Label ProgressLabel;

        public NeoUAWizard(ResourceManager Manager, Action Close)
        {
            this.Manager = Manager;
            this.Close = Close;
            InitializeComponent();

            // The previous arrow has a single image, while the next arrow is swapped on each
            // refresh between enabled and disabled variants.
            NavigationPreviousPicture.Image = Manager.GetObject("left_arrow_long") as Bitmap;
        }

        private NeoUAWizardPage CurrentControl = null;
        private List<NeoUAWizardPage> Pages = null;
        /// <summary>
        /// -1 before the first page is shown.
        /// </summary>
        private int PageIndex = 0;
        /// <summary>
        /// Equals Pages.Count, so the last valid index is PageIndexMax - 1.
        /// </summary>
        private int PageIndexMax = 0;
        /// <summary>
        /// Pages whose Ignore is false, e.g. four pages with one ignored gives 3.
        /// </summary>
        private int RealPageCount = 0;

        public void Start(List<NeoUAWizardPage> Pages)
        {
            this.Pages = Pages;
            // Starting at -1 lets MoveToNext's pre-increment land on page 0.
            PageIndex = -1;
            Finished = false;
            PageIndexMax = Pages.Count;
            RealPageCount = Pages.Count(P => P.Ignore == false);
            MoveToNext();
        }

        private void NextClick(object sender, EventArgs e)
        {
            MoveToNext();
        }

        private void PreviousClick(object sender, EventArgs e)
        {
            MoveToPrevious();
        }

        /// <summary>
        /// Lets a page re-evaluate the footer, for example after its Completed value changes.
        /// </summary>
        private void PageRequiresAttention(object sender, PropertyChangedEventArgs e)
        {
            AdjustNavigationButtons();
        }

        private void MoveToNext()
        {
            // With three pages, Next on index 2 gives 2 + 1 == 3, so the wizard finishes instead
            // of indexing past the list.
            if(PageIndex + 1 == PageIndexMax)
            {
                if (CurrentControl != null)
                    CurrentControl.ExecuteAction();
                Finished = true;
                Close();
                return;
            }

            if(CurrentControl != null)
            {
                CurrentControl.ExecuteAction();
                // Unsubscribing before removal stops a hidden page from changing the footer.
                CurrentControl.PropertyChanged -= PageRequiresAttention;
                MasterLayout.Controls.Remove(CurrentControl);
            }

            CurrentControl = Pages[++PageIndex];
            CurrentControl.Dock = DockStyle.Fill;
            CurrentControl.PropertyChanged += PageRequiresAttention;
            // Row 0 is the stretching row above the footer in row 1.
            MasterLayout.Controls.Add(CurrentControl, 0, 0);

            AdjustNavigationButtons();

            CurrentControl.ActivatePage();
        }

        private void MoveToPrevious()
        {
            // Index 0 has no predecessor, and -1 means Start has not run yet.
            if (PageIndex < 1) return;

            if (CurrentControl != null)
            {
                CurrentControl.PropertyChanged -= PageRequiresAttention;
                MasterLayout.Controls.Remove(CurrentControl);
            }

            CurrentControl = Pages[--PageIndex];
            CurrentControl.Dock = DockStyle.Fill;
            CurrentControl.PropertyChanged += PageRequiresAttention;
            MasterLayout.Controls.Add(CurrentControl, 0, 0);

            AdjustNavigationButtons();

            CurrentControl.ActivatePage();
        }

        private void AdjustNavigationButtons()
        {
            // Next is usable only while the current page reports Completed.
            if(CurrentControl != null && CurrentControl.Completed)
            {
                NavigationNextLabel.Enabled = true;
                NavigationNextPicture.Enabled = true;
                NavigationNextPicture.Image = Manager.GetObject("right_arrow_long") as Bitmap;
            } else
            {
                NavigationNextLabel.Enabled = false;
                NavigationNextPicture.Enabled = false;
                NavigationNextPicture.Image = Manager.GetObject("right_arrow_long_disabled") as Bitmap;
            }

            // The first page hides Previous and the progress text; a one-page list labels Next
            // with the create text instead of the start text.
            if (PageIndex == 0)
            {
                NavigationPreviousLabel.Visible = false;
                NavigationPreviousPicture.Visible = false;
                ProgressLabel.Visible = false;
                if(Pages.Count == 1)
                    NavigationNextLabel.Text = Manager.GetString("NeoUAWizardCreatePDF");
                else
                    NavigationNextLabel.Text = Manager.GetString("NeoUAWizardStartAssistant");
            }
            else if (PageIndex > 0 && PageIndex + 1 < PageIndexMax)
            {
                // The link back is hidden when the preceding page is marked Ignore.
                NavigationPreviousLabel.Visible = !Pages[PageIndex - 1].Ignore;
                NavigationPreviousPicture.Visible = !Pages[PageIndex - 1].Ignore;
                NavigationNextLabel.Text = Manager.GetString("NeoUAWizardNextText") + ": " + Pages[PageIndex + 1].Title;
                NavigationPreviousLabel.Text = Manager.GetString("NeoUAWizardPreviousText") + ": " + Pages[PageIndex - 1].Title;

                ProgressLabel.Visible = true;
                // The first number counts non-ignored pages up to and including the current one:
                // with pages A, B (ignored), C and D at index 2, Take(3) gives A, B and C, so the
                // arguments are 2 and 3.
                ProgressLabel.Text = string.Format(Manager.GetString("NeoUAWizardProgress"), (Pages.Take(PageIndex + 1).Count(P => P.Ignore == false)), RealPageCount);
            }
            else if (PageIndex + 1 == PageIndexMax)
            {
                NavigationPreviousLabel.Visible = !Pages[PageIndex - 1].Ignore;
                NavigationPreviousPicture.Visible = !Pages[PageIndex - 1].Ignore;
                NavigationNextLabel.Text = Manager.GetString("NeoUAWizardNextText") + ": " + Manager.GetString("NeoUAWizardProgressFinish");
                NavigationPreviousLabel.Text = Manager.GetString("NeoUAWizardPreviousText") + ": " + Pages[PageIndex - 1].Title;

                ProgressLabel.Visible = true;
                ProgressLabel.Text = string.Format(Manager.GetString("NeoUAWizardProgress"), (Pages.Take(PageIndex + 1).Count(P => P.Ignore == false)), RealPageCount);
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// MasterLayout's first row is left empty for the page, and its second row holds the
        /// footer: progress label, a one-pixel gray label as a separator, then the next and
        /// previous rows.
        /// </summary>
        private void InitializeComponent()
        {
            this.MasterLayout = new System.Windows.Forms.TableLayoutPanel();
            this.NavigationFooterTable = new System.Windows.Forms.TableLayoutPanel();
            this.FakeHorizontalLine = new System.Windows.Forms.Label();
            this.NavigatorNextPanel = new System.Windows.Forms.TableLayoutPanel();
            this.NavigationNextLabel = new System.Windows.Forms.Label();
            this.NavigationNextPicture = new System.Windows.Forms.PictureBox();
            this.NavigatorPreviousPanel = new System.Windows.Forms.TableLayoutPanel();
            this.NavigationPreviousPicture = new System.Windows.Forms.PictureBox();
            this.NavigationPreviousLabel = new System.Windows.Forms.Label();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.MasterLayout.SuspendLayout();
            this.NavigationFooterTable.SuspendLayout();
            this.NavigatorNextPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NavigationNextPicture)).BeginInit();
            this.NavigatorPreviousPanel.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NavigationPreviousPicture)).BeginInit();
            this.SuspendLayout();
            // 
            // MasterLayout
            // 
            this.MasterLayout.AutoSize = true;
            this.MasterLayout.ColumnCount = 1;
            this.MasterLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterLayout.Controls.Add(this.NavigationFooterTable, 0, 1);
            this.MasterLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MasterLayout.Location = new System.Drawing.Point(0, 0);
            this.MasterLayout.Name = "MasterLayout";
            this.MasterLayout.RowCount = 2;
            this.MasterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterLayout.Size = new System.Drawing.Size(359, 768);
            this.MasterLayout.TabIndex = 0;
            // 
            // NavigationFooterTable
            // 
            this.NavigationFooterTable.AutoSize = true;
            this.NavigationFooterTable.ColumnCount = 1;
            this.NavigationFooterTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.NavigationFooterTable.Controls.Add(this.FakeHorizontalLine, 0, 1);
            this.NavigationFooterTable.Controls.Add(this.NavigatorNextPanel, 0, 2);
            this.NavigationFooterTable.Controls.Add(this.NavigatorPreviousPanel, 0, 3);
            this.NavigationFooterTable.Controls.Add(this.ProgressLabel, 0, 0);
            this.NavigationFooterTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NavigationFooterTable.Location = new System.Drawing.Point(3, 641);
            this.NavigationFooterTable.Margin = new System.Windows.Forms.Padding(3, 3, 3, 23);
            this.NavigationFooterTable.Name = "NavigationFooterTable";
            this.NavigationFooterTable.RowCount = 5;
            this.NavigationFooterTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.NavigationFooterTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.NavigationFooterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.NavigationFooterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.NavigationFooterTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.NavigationFooterTable.Size = new System.Drawing.Size(353, 104);
            this.NavigationFooterTable.TabIndex = 0;
            // 
            // FakeHorizontalLine
            // 
            this.FakeHorizontalLine.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.FakeHorizontalLine.BackColor = System.Drawing.Color.Gainsboro;
            this.FakeHorizontalLine.Location = new System.Drawing.Point(5, 33);
            this.FakeHorizontalLine.Margin = new System.Windows.Forms.Padding(5, 10, 5, 10);
            this.FakeHorizontalLine.Name = "FakeHorizontalLine";
            this.FakeHorizontalLine.Size = new System.Drawing.Size(343, 1);
            this.FakeHorizontalLine.TabIndex = 0;
            // 
            // NavigatorNextPanel
            // 
            this.NavigatorNextPanel.ColumnCount = 2;
            this.NavigatorNextPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.NavigatorNextPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.NavigatorNextPanel.Controls.Add(this.NavigationNextLabel, 1, 0);
            this.NavigatorNextPanel.Controls.Add(this.NavigationNextPicture, 0, 0);
            this.NavigatorNextPanel.Cursor = System.Windows.Forms.Cursors.Default;
            this.NavigatorNextPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NavigatorNextPanel.Location = new System.Drawing.Point(0, 44);
            this.NavigatorNextPanel.Margin = new System.Windows.Forms.Padding(0);
            this.NavigatorNextPanel.Name = "NavigatorNextPanel";
            this.NavigatorNextPanel.RowCount = 1;
            this.NavigatorNextPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.NavigatorNextPanel.Size = new System.Drawing.Size(353, 30);
            this.NavigatorNextPanel.TabIndex = 2;
            // 
            // NavigationNextLabel
            // 
            this.NavigationNextLabel.AutoSize = true;
            this.NavigationNextLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.NavigationNextLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.NavigationNextLabel.Enabled = false;
            this.NavigationNextLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NavigationNextLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(87)))), ((int)(((byte)(154)))));
            this.NavigationNextLabel.Location = new System.Drawing.Point(30, 0);
            this.NavigationNextLabel.Margin = new System.Windows.Forms.Padding(0);
            this.NavigationNextLabel.Name = "NavigationNextLabel";
            this.NavigationNextLabel.Size = new System.Drawing.Size(118, 30);
            this.NavigationNextLabel.TabIndex = 1;
            this.NavigationNextLabel.Text = "Next, proceed";
            this.NavigationNextLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.NavigationNextLabel.Click += new System.EventHandler(this.NextClick);
            // 
            // NavigationNextPicture
            // 
            this.NavigationNextPicture.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.NavigationNextPicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.NavigationNextPicture.Enabled = false;
            this.NavigationNextPicture.Location = new System.Drawing.Point(10, 5);
            this.NavigationNextPicture.Margin = new System.Windows.Forms.Padding(0);
            this.NavigationNextPicture.Name = "NavigationNextPicture";
            this.NavigationNextPicture.Size = new System.Drawing.Size(20, 20);
            this.NavigationNextPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.NavigationNextPicture.TabIndex = 2;
            this.NavigationNextPicture.TabStop = false;
            this.NavigationNextPicture.Click += new System.EventHandler(this.NextClick);
            // 
            // NavigatorPreviousPanel
            // 
            this.NavigatorPreviousPanel.ColumnCount = 2;
            this.NavigatorPreviousPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Absolute, 30F));
            this.NavigatorPreviousPanel.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.NavigatorPreviousPanel.Controls.Add(this.NavigationPreviousPicture, 0, 0);
            this.NavigatorPreviousPanel.Controls.Add(this.NavigationPreviousLabel, 1, 0);
            this.NavigatorPreviousPanel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.NavigatorPreviousPanel.Location = new System.Drawing.Point(0, 74);
            this.NavigatorPreviousPanel.Margin = new System.Windows.Forms.Padding(0);
            this.NavigatorPreviousPanel.Name = "NavigatorPreviousPanel";
            this.NavigatorPreviousPanel.RowCount = 1;
            this.NavigatorPreviousPanel.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.NavigatorPreviousPanel.Size = new System.Drawing.Size(353, 30);
            this.NavigatorPreviousPanel.TabIndex = 3;
            // 
            // NavigationPreviousPicture
            // 
            this.NavigationPreviousPicture.Anchor = System.Windows.Forms.AnchorStyles.Right;
            this.NavigationPreviousPicture.Cursor = System.Windows.Forms.Cursors.Hand;
            this.NavigationPreviousPicture.Location = new System.Drawing.Point(10, 5);
            this.NavigationPreviousPicture.Margin = new System.Windows.Forms.Padding(0);
            this.NavigationPreviousPicture.Name = "NavigationPreviousPicture";
            this.NavigationPreviousPicture.Size = new System.Drawing.Size(20, 20);
            this.NavigationPreviousPicture.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.NavigationPreviousPicture.TabIndex = 3;
            this.NavigationPreviousPicture.TabStop = false;
            this.NavigationPreviousPicture.Visible = false;
            this.NavigationPreviousPicture.Click += new System.EventHandler(this.PreviousClick);
            // 
            // NavigationPreviousLabel
            // 
            this.NavigationPreviousLabel.AutoSize = true;
            this.NavigationPreviousLabel.Cursor = System.Windows.Forms.Cursors.Hand;
            this.NavigationPreviousLabel.Dock = System.Windows.Forms.DockStyle.Left;
            this.NavigationPreviousLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.NavigationPreviousLabel.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(87)))), ((int)(((byte)(154)))));
            this.NavigationPreviousLabel.Location = new System.Drawing.Point(30, 0);
            this.NavigationPreviousLabel.Margin = new System.Windows.Forms.Padding(0);
            this.NavigationPreviousLabel.Name = "NavigationPreviousLabel";
            this.NavigationPreviousLabel.Size = new System.Drawing.Size(75, 30);
            this.NavigationPreviousLabel.TabIndex = 2;
            this.NavigationPreviousLabel.Text = "Previous";
            this.NavigationPreviousLabel.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            this.NavigationPreviousLabel.Visible = false;
            this.NavigationPreviousLabel.Click += new System.EventHandler(this.PreviousClick);
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressLabel.Font = new System.Drawing.Font("Segoe UI Semibold", 10.2F, System.Drawing.FontStyle.Bold, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.Location = new System.Drawing.Point(3, 0);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(347, 23);
            this.ProgressLabel.TabIndex = 4;
            this.ProgressLabel.Text = "Schritt 1 von 3";
            this.ProgressLabel.Visible = false;
            // 
            // NeoUAWizard
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.MasterLayout);
            this.DoubleBuffered = true;
            this.Name = "NeoUAWizard";
            this.Size = new System.Drawing.Size(359, 768);
            this.MasterLayout.ResumeLayout(false);
            this.MasterLayout.PerformLayout();
            this.NavigationFooterTable.ResumeLayout(false);
            this.NavigationFooterTable.PerformLayout();
            this.NavigatorNextPanel.ResumeLayout(false);
            this.NavigatorNextPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NavigationNextPicture)).EndInit();
            this.NavigatorPreviousPanel.ResumeLayout(false);
            this.NavigatorPreviousPanel.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.NavigationPreviousPicture)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
    }
}
