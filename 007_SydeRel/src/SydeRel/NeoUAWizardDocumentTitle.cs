/*
 * Wizard page that asks for the document title. The constructor localizes the page through the
 * shared header and resource strings, and ActivatePage focuses the text box. Each text change
 * marks the page completed once the box is non-empty and notifies the wizard, and ExecuteAction
 * hands the entered text to the SetTitle callback supplied by the caller.
 */
using System;
using System.Resources;
using System.Windows.Forms;

namespace SydeRel
{
    public class NeoUAWizardDocumentTitle : NeoUAWizardPage
    {
        /// <summary>
        /// Callback that receives the title text; this page never applies the title itself.
        /// </summary>
        readonly Action<String> SetTitle;

        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel MasterTable;
        private NeoUAWizardHeader HeaderControl;
        private System.Windows.Forms.TableLayoutPanel TitleTable;
        private System.Windows.Forms.Label TitleLabel;
        private System.Windows.Forms.TextBox TitleTextBox;

        public override bool Completed { get; internal set; }
        public override string Title { get; internal set; }

        public NeoUAWizardDocumentTitle(ResourceManager Manager, Action<String> SetTitle)
        {
            Title = Manager.GetString("NeoUAWizardDocumentTitleStep");

            this.SetTitle = SetTitle;

            InitializeComponent();
            HeaderControl.AdjustLanguage(Manager);
            TitleLabel.Text = Manager.GetString("NeoUAWizardDocumentTitleLabel");
        }

        public override void ActivatePage()
        {
            TitleTextBox.Focus();
        }

        public override void ExecuteAction()
        {
            SetTitle(TitleTextBox.Text);
        }

        void TitleTextChanged(object sender, EventArgs e)
        {
            // An empty box leaves the page incomplete, while a single space already counts as
            // completed.
            Completed = (TitleTextBox.Text.Length > 0);
            NotifyWizard();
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
            this.TitleTextBox = new System.Windows.Forms.TextBox();
            this.MasterTable.SuspendLayout();
            this.TitleTable.SuspendLayout();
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
            this.TitleTable.Controls.Add(this.TitleTextBox, 0, 1);
            this.TitleTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.TitleTable.Location = new System.Drawing.Point(3, 9);
            this.TitleTable.Name = "TitleTable";
            this.TitleTable.RowCount = 2;
            this.TitleTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
            this.TitleTable.RowStyles.Add(new System.Windows.Forms.RowStyle(System.Windows.Forms.SizeType.AutoSize));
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
            this.TitleLabel.Size = new System.Drawing.Size(245, 46);
            this.TitleLabel.TabIndex = 0;
            this.TitleLabel.Text = "Geben Sie den Dokumenttitel ein:";
            // 
            // TitleTextBox
            // 
            this.TitleTextBox.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.TitleTextBox.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.TitleTextBox.Location = new System.Drawing.Point(3, 65);
            this.TitleTextBox.Name = "TitleTextBox";
            this.TitleTextBox.Size = new System.Drawing.Size(245, 30);
            this.TitleTextBox.TabIndex = 0;
            this.TitleTextBox.TextChanged += new System.EventHandler(this.TitleTextChanged);
            // 
            // NeoUAWizardDocumentTitle
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.MasterTable);
            this.Name = "NeoUAWizardDocumentTitle";
            this.Size = new System.Drawing.Size(257, 541);
            this.MasterTable.ResumeLayout(false);
            this.MasterTable.PerformLayout();
            this.TitleTable.ResumeLayout(false);
            this.TitleTable.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
