/*
 * The value behind ProgressMask's progress bar.
 */
namespace BrewerUI
{
    public class ProgressMaskViewModel : ViewModelBase
    {
        private double InternalProgressBarValue;

        public double ProgressBarValue
        {
            get => InternalProgressBarValue;
            set
            {
                InternalProgressBarValue = value;
                OnPropertyChanged();
            }
        }
    }
}
