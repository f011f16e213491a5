namespace AddinRibbon {
    partial class CircleProgress {
        /// <summary> 
        /// Erforderliche Designervariable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Verwendete Ressourcen bereinigen.
        /// </summary>
        /// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Vom Komponenten-Designer generierter Code

        /// <summary> 
        /// Erforderliche Methode für die Designerunterstützung.
        /// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
        /// </summary>
        private void InitializeComponent() {
            this.CircleTableLayout = new System.Windows.Forms.TableLayoutPanel();
            this.ProgressLabel = new System.Windows.Forms.Label();
            this.ProgressCircle = new System.Windows.Forms.PictureBox();
            this.ProgressImageCenterHelper = new System.Windows.Forms.TableLayoutPanel();
            this.CircleTableLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.ProgressCircle)).BeginInit();
            this.ProgressImageCenterHelper.SuspendLayout();
            this.SuspendLayout();
            // 
            // CircleTableLayout
            // 
            this.CircleTableLayout.AutoSize = true;
            this.CircleTableLayout.ColumnCount = 1;
            this.CircleTableLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.CircleTableLayout.Controls.Add(this.ProgressLabel, 0, 0);
            this.CircleTableLayout.Controls.Add(this.ProgressImageCenterHelper, 0, 1);
            this.CircleTableLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.CircleTableLayout.Location = new System.Drawing.Point(0, 0);
            this.CircleTableLayout.Margin = new System.Windows.Forms.Padding(0);
            this.CircleTableLayout.Name = "CircleTableLayout";
            this.CircleTableLayout.RowCount = 2;
            this.CircleTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.CircleTableLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.CircleTableLayout.Size = new System.Drawing.Size(227, 273);
            this.CircleTableLayout.TabIndex = 0;
            // 
            // ProgressLabel
            // 
            this.ProgressLabel.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressLabel.AutoSize = true;
            this.ProgressLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.ProgressLabel.Location = new System.Drawing.Point(0, 0);
            this.ProgressLabel.Margin = new System.Windows.Forms.Padding(3);
            this.ProgressLabel.Name = "ProgressLabel";
            this.ProgressLabel.Size = new System.Drawing.Size(227, 50);
            this.ProgressLabel.TabIndex = 0;
            this.ProgressLabel.Text = "Fortschritt";
            this.ProgressLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // ProgressCircle
            // 
            this.ProgressCircle.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.ProgressCircle.Location = new System.Drawing.Point(78, 0);
            this.ProgressCircle.Margin = new System.Windows.Forms.Padding(0);
            this.ProgressCircle.Name = "ProgressCircle";
            this.ProgressCircle.Size = new System.Drawing.Size(64, 221);
            this.ProgressCircle.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.ProgressCircle.TabIndex = 1;
            this.ProgressCircle.TabStop = false;
            // 
            // ProgressImageCenterHelper
            // 
            this.ProgressImageCenterHelper.AutoSize = true;
            this.ProgressImageCenterHelper.ColumnCount = 3;
            this.ProgressImageCenterHelper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ProgressImageCenterHelper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle());
            this.ProgressImageCenterHelper.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 50F));
            this.ProgressImageCenterHelper.Controls.Add(this.ProgressCircle, 1, 0);
            this.ProgressImageCenterHelper.Dock = System.Windows.Forms.DockStyle.Fill;
            this.ProgressImageCenterHelper.Location = new System.Drawing.Point(3, 49);
            this.ProgressImageCenterHelper.Margin = new System.Windows.Forms.Padding(0);
            this.ProgressImageCenterHelper.Name = "ProgressImageCenterHelper";
            this.ProgressImageCenterHelper.RowCount = 1;
            this.ProgressImageCenterHelper.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.ProgressImageCenterHelper.Size = new System.Drawing.Size(221, 221);
            this.ProgressImageCenterHelper.TabIndex = 2;
            // 
            // CircleProgress
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(9F, 23F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.CircleTableLayout);
            this.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.Name = "CircleProgress";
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

        private System.Windows.Forms.TableLayoutPanel CircleTableLayout;
        private System.Windows.Forms.Label ProgressLabel;
        private System.Windows.Forms.TableLayoutPanel ProgressImageCenterHelper;
        private System.Windows.Forms.PictureBox ProgressCircle;
    }
}
