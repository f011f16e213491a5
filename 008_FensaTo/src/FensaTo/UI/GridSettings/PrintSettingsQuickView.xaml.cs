using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Logique d'interaction pour PrintSettingsQuickView.xaml
    /// </summary>
    public partial class PrintSettingsQuickView : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty JobProperty =
    DependencyProperty.Register("Job", typeof(JobData), typeof(PrintSettingsQuickView));

        public PrintSettingsQuickView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Has no default value, so it stays null until a binding or caller supplies a job.
        /// </summary>
        public JobData Job
        {
            get { return (JobData)GetValue(JobProperty); }
            set { SetValue(JobProperty, value); }
        }

        private void Popup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Keep clicks inside the popup from bubbling up to the parent
            e.Handled = true;
        }
    }
}
