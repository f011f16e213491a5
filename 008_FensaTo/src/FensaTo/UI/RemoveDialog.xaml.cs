/*
 * Asks whether the selected job (or jobs) should be removed; RemoveSelected tells the answer.
 */
using System.Windows;

namespace FensaTo.UI
{
    public partial class RemoveDialog : Window
    {
        public bool RemoveSelected { get; private set; }

        public RemoveDialog(bool Multiple)
        {
            InitializeComponent();
            Question.Text = Multiple ? "Remove the selected jobs?" : "Remove this job?";
        }

        private void RemoveClick(object sender, RoutedEventArgs e)
        {
            RemoveSelected = true;
            Close();
        }
    }
}
