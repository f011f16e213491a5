using System.Windows.Forms;
using kt;

namespace AddinRibbon.Utils
{
    partial class CircleProgress
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.CircleTableLayout = new TableLayoutPanel();
            this.ProgressLabel = new Label();
            this.ProgressCircle = new PictureBox();
            this.ProgressImageCenterHelper = new TableLayoutPanel();
            this.CircleTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressCircle)).BeginInit();
            this.ProgressImageCenterHelper.SuspendLayout();
            this.SuspendLayout();
            // 
            // CircleTableLayout
            // 
            this.CircleTableLayout.AutoSize = true;
            this.CircleTableLayout.ColumnCount = 1;
            this.CircleTableLayout.ColumnStyles.Add(new ColumnStyle());
            this.CircleTableLayout.Controls.Add(this.ProgressLabel, 0, 0);
            this.CircleTableLayout.Controls.Add(this.ProgressImageCenterHelper, 0, 1);
            this.CircleTableLayout.Dock = DockStyle.Fill;
            this.CircleTableLayout.Location = new System.Drawing.Point(0, 0);
            this.CircleTableLayout.Margin = new Padding(0);
            this.CircleTableLayout.Name = qq.Dd();
            this.CircleTableLayout.RowCount = 2;
            this.CircleTableLayout.RowStyles.Add(new RowStyle());
            this.CircleTableLayout.RowStyles.Add(new RowStyle());
            this.CircleTableLayout.Size = new System.Drawing.Size(227, 273);
            this.CircleTableLayout.TabIndex = 0;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right));
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font(qq.bd(), 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.Location = new System.Drawing.Point(0, 0);
            this.ProgressLabel.Margin = new Padding(3);
            this.ProgressLabel.Name = qq.DE();
            this.ProgressLabel.Size = new System.Drawing.Size(227, 50);
            this.ProgressLabel.TabIndex = 0;
            this.ProgressLabel.Text = qq.De();
            this.ProgressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressCircle
            // 
            this.ProgressCircle.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom)
                        | AnchorStyles.Left)
                        | AnchorStyles.Right)));
            this.ProgressCircle.Location = new System.Drawing.Point(78, 0);
            this.ProgressCircle.Margin = new Padding(0);
            this.ProgressCircle.Name = qq.DF();
            this.ProgressCircle.Size = new System.Drawing.Size(64, 221);
            this.ProgressCircle.SizeMode = PictureBoxSizeMode.AutoSize;
            this.ProgressCircle.TabIndex = 1;
            this.ProgressCircle.TabStop = false;
            // 
            // ProgressImageCenterHelper
            // 
            this.ProgressImageCenterHelper.AutoSize = true;
            this.ProgressImageCenterHelper.ColumnCount = 3;
            this.ProgressImageCenterHelper.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.ProgressImageCenterHelper.ColumnStyles.Add(new ColumnStyle());
            this.ProgressImageCenterHelper.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 50F));
            this.ProgressImageCenterHelper.Controls.Add(this.ProgressCircle, 1, 0);
            this.ProgressImageCenterHelper.Dock = DockStyle.Fill;
            this.ProgressImageCenterHelper.Location = new System.Drawing.Point(3, 49);
            this.ProgressImageCenterHelper.Margin = new Padding(0);
            this.ProgressImageCenterHelper.Name = qq.Df();
            this.ProgressImageCenterHelper.RowCount = 1;
            this.ProgressImageCenterHelper.RowStyles.Add(new RowStyle(SizeType.Percent, 100F));
            this.ProgressImageCenterHelper.Size = new System.Drawing.Size(221, 221);
            this.ProgressImageCenterHelper.TabIndex = 2;
            // 
            // LoadingCircle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 23F);
            this.AutoScaleMode = AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.CircleTableLayout);
            this.Font = new System.Drawing.Font(qq.bd(), 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = qq.DG();
            this.Size = new System.Drawing.Size(125, 125);
            this.CircleTableLayout.ResumeLayout(false);
            this.CircleTableLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressCircle)).EndInit();
            this.ProgressImageCenterHelper.ResumeLayout(false);
            this.ProgressImageCenterHelper.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private TableLayoutPanel CircleTableLayout;
        private Label ProgressLabel;
        private TableLayoutPanel ProgressImageCenterHelper;
        private PictureBox ProgressCircle;
    }
}
