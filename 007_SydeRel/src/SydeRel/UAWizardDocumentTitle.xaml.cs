/*
 * Wizard page that asks for a document title. It counts as complete once the text box is
 * non-empty, and when the wizard runs its action, the current text goes to the SetTitle callback
 * supplied by the caller.
 */
using System;
using System.Text;
using System.Resources;
using AddinRibbon;

namespace SydeRel
{
    /// <summary>
    /// Interaction logic for UAWizardDocumentTitle.xaml
    /// </summary>
    public partial class UAWizardDocumentTitle : AddinRibbon.UAWizardPage
    {
        bool Ready = false;
        Action<string> SetTitle;

        public UAWizardDocumentTitle(ResourceManager Manager, Action<string> SetTitle)
        {
            this.SetTitle = SetTitle;
            InitializeComponent();
            TitleLabel.Content = Manager.GetString("WizardDocumentTitleLabel");
        }

        public override bool Completed { get { return Ready; } }

        public string Title { get { return TitleField.Text; } }

        public override void ExecuteAction()
        {
            SetTitle(TitleField.Text);
        }

        /// <summary>
        /// Recomputes Ready on every edit, then calls NotifyWizard; clearing the box makes the page
        /// incomplete again.
        /// </summary>
        private void TitleChanged(object sender, System.Windows.Controls.TextChangedEventArgs e)
        {
            Ready = TitleField.Text.Length > 0;
            NotifyWizard();
        }
    }
}
