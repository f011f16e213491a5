/*
 * Shows a progress bar whose value is mirrored in a ProgressMaskViewModel. The view model is
 * created before InitializeComponent, so bindings see it from the start.
 */
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI
{
	/// <summary>
	/// Interaction logic for ProgressMask.xaml
	/// </summary>
    public partial class ProgressMask : System.Windows.Controls.UserControl
    {
        public double ProgressBarValue
        {
            get
            {
                return ((ProgressMaskViewModel)this.DataContext).ProgressBarValue;
            }

            set
            {
                // The setter writes both the bar and the view model, while the getter reads only
                // the view model.
                this.MyProgressBar.Value = value;
                ((ProgressMaskViewModel)this.DataContext).ProgressBarValue = value;
            }
        }

		public ProgressMask()
        {
            this.DataContext = new ProgressMaskViewModel();
			this.InitializeComponent();
		}
	}
}
