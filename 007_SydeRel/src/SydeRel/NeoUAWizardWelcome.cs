/*
 * A wizard page showing a centered welcome label, an image loaded from resources and a header
 * control, stacked in one column. It reports itself as completed from the start and returns true
 * for Ignore.
 */
namespace SydeRel
{
    public class NeoUAWizardWelcome : NeoUAWizardPage
    {
        public override bool Completed { get; internal set; } = true;
        public override string Title { get; internal set; } = "";

        public NeoUAWizardWelcome(System.Resources.ResourceManager Manager)
        {
            this.InitializeComponent();
            // The image is looked up by resource key in the supplied manager, so the picture
            // follows the manager's culture.
            this.WelcomeImage.Image = Manager.GetObject("welcome_ua") as System.Drawing.Bitmap;
            this.WelcomeImage.Size = this.WelcomeImage.Image.Size;
            // The header control gets the same resource manager, so its text follows the same
            // language as the image.
            this.HeaderControl.AdjustLanguage(Manager);
        }

        public override bool Ignore => true;

        /// <summary>
        /// The designer container is disposed only on explicit disposal, never from a finalizer;
        /// base disposal always runs afterwards.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent()
        {
            this.MainLayout = new System.Windows.Forms.TableLayoutPanel();
            this.WelcomeLabel = new System.Windows.Forms.Label();
            this.WelcomeImage = new System.Windows.Forms.PictureBox();
            this.HeaderControl = new NeoUAWizardHeader();
            this.MainLayout.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WelcomeImage)).BeginInit();
            this.SuspendLayout();
            // 
            // MainLayout
            // 
            this.MainLayout.ColumnCount = 1;
            this.MainLayout.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MainLayout.Controls.Add(this.WelcomeLabel, 0, 0);
            this.MainLayout.Controls.Add(this.WelcomeImage, 0, 1);
            this.MainLayout.Controls.Add(this.HeaderControl, 0, 3);
            this.MainLayout.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MainLayout.Location = new System.Drawing.Point(0, 0);
            this.MainLayout.Margin = new System.Windows.Forms.Padding(6);
            this.MainLayout.Name = "MainLayout";
            this.MainLayout.RowCount = 4;
            this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.Absolute, 60F));
            this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MainLayout.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MainLayout.Size = new System.Drawing.Size(351, 661);
            this.MainLayout.TabIndex = 1;
            // 
            // WelcomeLabel
            // 
            this.WelcomeLabel.AutoSize = true;
            this.WelcomeLabel.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WelcomeLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, 0);
            this.WelcomeLabel.Location = new System.Drawing.Point(3, 0);
            this.WelcomeLabel.Name = "WelcomeLabel";
            this.WelcomeLabel.Size = new System.Drawing.Size(345, 60);
            this.WelcomeLabel.TabIndex = 0;
            this.WelcomeLabel.Text = "Wilkommen in PDF/UA Assistent!";
            this.WelcomeLabel.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // WelcomeImage
            // 
            this.WelcomeImage.Dock = System.Windows.Forms.DockStyle.Fill;
            this.WelcomeImage.Location = new System.Drawing.Point(3, 63);
            this.WelcomeImage.Margin = new System.Windows.Forms.Padding(3, 3, 3, 23);
            this.WelcomeImage.Name = "WelcomeImage";
            this.WelcomeImage.Size = new System.Drawing.Size(345, 50);
            this.WelcomeImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.WelcomeImage.TabIndex = 4;
            this.WelcomeImage.TabStop = false;
            // 
            // HeaderControl
            // 
            this.HeaderControl.Dock = System.Windows.Forms.DockStyle.Fill;
            this.HeaderControl.Location = new System.Drawing.Point(3, 139);
            this.HeaderControl.Name = "HeaderControl";
            this.HeaderControl.Size = new System.Drawing.Size(345, 539);
            this.HeaderControl.TabIndex = 5;
            // 
            // NeoUAWizardWelcome
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.MainLayout);
            this.Name = "NeoUAWizardWelcome";
            this.Size = new System.Drawing.Size(351, 661);
            this.MainLayout.ResumeLayout(false);
            this.MainLayout.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.WelcomeImage)).EndInit();
            this.ResumeLayout(false);

        }

        #endregion

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel MainLayout;
        private System.Windows.Forms.Label WelcomeLabel;
        private System.Windows.Forms.PictureBox WelcomeImage;
        private NeoUAWizardHeader HeaderControl;
    }
}
