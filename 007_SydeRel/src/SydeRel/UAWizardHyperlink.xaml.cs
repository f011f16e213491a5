/*
 * Wizard page that shows an existing link and asks for its display text. The page is complete only
 * while that text is non-empty, and ExecuteAction hands the entered text to the SetHyperlink
 * callback given at construction.
 */
using System;
using System.Text;
using System.Resources;
using AddinRibbon;

namespace SydeRel
{
    /// <summary>
    /// Interaction logic for UAWizardHyperlink.xaml
    /// </summary>
    public partial class UAWizardHyperlink : AddinRibbon.UAWizardPage
    {
        bool Ready = false;
        Action<string> SetHyperlink;

        public UAWizardHyperlink(ResourceManager Manager, string OriginalLink, Action<string> SetHyperlink)
        {
            this.SetHyperlink = SetHyperlink;
            InitializeComponent();
            TextToDisplayLabel.Content = Manager.GetString("WizardDocumentTextToDisplayLabel");
            // this. is required because the OriginalLink parameter hides the control of the same
            // name.
            this.OriginalLink.Text = OriginalLink;
        }

        public override bool Completed { get { return Ready; } }

        public string Title { get { return TextToDisplayField.Text; } }

        public override void ExecuteAction()
        {
            SetHyperlink(TextToDisplayField.Text);
        }

        private void TextChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            // Re-evaluated on every edit, so deleting all text marks the page incomplete again
            // before NotifyWizard is called.
            Ready = TextToDisplayField.Text.Length > 0;
            NotifyWizard();
        }
    }
}
