/*
 * Header control shared by the wizard pages. It shows an explanatory label and a help link, and
 * its German designer texts are replaced once a page calls AdjustLanguage with its resource
 * manager.
 */
using SydeRel;
using System.Resources;
using System.Windows.Forms;

namespace SydeRel
{
    public class NeoUAWizardHeader : UserControl
    {
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.TableLayoutPanel MasterTable;
        private System.Windows.Forms.Label HeaderLabel;
        private System.Windows.Forms.LinkLabel HeaderLink;

        public NeoUAWizardHeader()
        {
            InitializeComponent();
        }

        public void AdjustLanguage(ResourceManager Manager)
        {
            HeaderLabel.Text = Manager.GetString("NeoUAWizardHeaderText1");
            HeaderLink.Text = Manager.GetString("NeoUAWizardHeaderText2");
            // The link opens the same PDF/UA help page as the ribbon's help button.
            HeaderLink.LinkClicked += (sender, e) => System.Diagnostics.Process.Start(Manager.GetString("UAHelpLink"));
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
            this.HeaderLabel = new System.Windows.Forms.Label();
            this.HeaderLink = new System.Windows.Forms.LinkLabel();
            this.MasterTable.SuspendLayout();
            this.SuspendLayout();
            // 
            // MasterTable
            // 
            this.MasterTable.ColumnCount = 1;
            this.MasterTable.ColumnStyles.Add(new System.Windows.Forms.ColumnStyle(System.Windows.Forms.SizeType.Percent, 100F));
            this.MasterTable.Controls.Add(this.HeaderLabel, 0, 0);
            this.MasterTable.Controls.Add(this.HeaderLink, 0, 1);
            this.MasterTable.Dock = System.Windows.Forms.DockStyle.Fill;
            this.MasterTable.Location = new System.Drawing.Point(0, 0);
            this.MasterTable.Name = "MasterTable";
            this.MasterTable.RowCount = 2;
            this.MasterTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterTable.RowStyles.Add(new System.Windows.Forms.RowStyle());
            this.MasterTable.Size = new System.Drawing.Size(253, 176);
            this.MasterTable.TabIndex = 0;
            // 
            // HeaderLabel
            // 
            this.HeaderLabel.AutoSize = true;
            this.HeaderLabel.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Italic, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeaderLabel.Location = new System.Drawing.Point(3, 0);
            this.HeaderLabel.Name = "HeaderLabel";
            this.HeaderLabel.Size = new System.Drawing.Size(231, 115);
            this.HeaderLabel.TabIndex = 0;
            this.HeaderLabel.Text = "Ein PDF/UA Dokument erfüllt die Anforderungen an Barrierefreiheit. Dafür ist es wichtig Alternativetexte für Dokument-element zu haben.";
            // 
            // HeaderLink
            // 
            this.HeaderLink.AutoSize = true;
            this.HeaderLink.Font = new System.Drawing.Font("Segoe UI", 10.2F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
            this.HeaderLink.LinkColor = System.Drawing.Color.FromArgb(((int)(((byte)(43)))), ((int)(((byte)(87)))), ((int)(((byte)(154)))));
            this.HeaderLink.Location = new System.Drawing.Point(3, 115);
            this.HeaderLink.Name = "HeaderLink";
            this.HeaderLink.Size = new System.Drawing.Size(224, 23);
            this.HeaderLink.TabIndex = 1;
            this.HeaderLink.TabStop = true;
            this.HeaderLink.Text = "Mehr über PDF/UA erfahren";
            // 
            // NeoUAWizardHeader
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(8F, 16F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.AutoSize = true;
            this.Controls.Add(this.MasterTable);
            this.Name = "NeoUAWizardHeader";
            this.Size = new System.Drawing.Size(253, 176);
            this.MasterTable.ResumeLayout(false);
            this.MasterTable.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
