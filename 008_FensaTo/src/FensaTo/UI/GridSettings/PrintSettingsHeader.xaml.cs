/*
 * Header control that applies one print setting to every job in the bound Jobs collection at once.
 * Color, Duplex, Grammage and Envelope each keep a private copy, seeded from the saved settings
 * when the control is built. Each setter stores its copy and then pushes the value to every job
 * through ExecuteChange, which runs in parallel. Choosing a sealed envelope also turns duplex on,
 * both in the header and on each job, and that is the only setter that raises PropertyChanged.
 */
using static Alvavex.Wrappers.VellatixPrinterSettings;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Logique d'interaction pour PrintSettingsHeader.xaml
    /// </summary>
    public partial class PrintSettingsHeader : UserControl, INotifyPropertyChanged
    {
        [Bindable(true)]
        public static readonly DependencyProperty JobsProperty =
            DependencyProperty.Register("Jobs", typeof(ObservableCollection<JobData>), typeof(PrintSettingsHeader));

        public event PropertyChangedEventHandler PropertyChanged;

        public PrintSettingsHeader()
        {
            InitializeComponent();
        }

        public ObservableCollection<JobData> Jobs
        {
            get { return (ObservableCollection<JobData>)GetValue(JobsProperty); }
            set { SetValue(JobsProperty, value); }
        }

        /// <summary>
        /// Runs ChangeFunc once per job with Parallel.ForEach, so jobs are updated in no fixed
        /// order and the call returns only after all of them are done. Jobs has to be set before
        /// any setter runs, because Parallel.ForEach throws on a null source.
        /// </summary>
        private void ExecuteChange(System.Action<JobData> ChangeFunc)
        {
            Parallel.ForEach(Jobs, (J) => ChangeFunc(J));
        }

        /// <summary>
        /// Read once from the saved settings when the control is constructed; the getter returns
        /// this copy and not the live setting.
        /// </summary>
        private bool InternalColor = SettingsManager.Instance.Settings.Color;

        public bool Color
        {
            get { return InternalColor; }
            set
            {
                // Raises no PropertyChanged; the print grid's binding already holds the value it just
                // wrote.
                InternalColor = value;
                ExecuteChange(delegate (JobData Job)
                {
                    Job.Color = value;
                });
            }
        }

        private bool InternalDuplex = SettingsManager.Instance.Settings.Duplex;

        public bool Duplex
        {
            get { return InternalDuplex; }
            set
            {
                InternalDuplex = value;
                ExecuteChange(delegate (JobData Job)
                {
                    Job.Duplex = value;
                });
            }
        }

        Grammage InternalGrammage = SettingsManager.Instance.Settings.Grammage;

        public Grammage Grammage
        {
            get { return InternalGrammage; }
            set
            {
                InternalGrammage = value;
                ExecuteChange(delegate (JobData Job)
                {
                    Job.Grammage = value;
                });
            }
        }

        Envelope InternalEnvelope = SettingsManager.Instance.Settings.Envelope;

        public Envelope Envelope
        {
            get { return InternalEnvelope; }
            set
            {
                InternalEnvelope = value;

                // A sealed envelope forces duplex on. The header's own flag is written directly
                // and "Duplex" is announced so its binding refreshes, then each job gets both the
                // envelope and duplex.
                if (value == Envelope.SEALED)
                {
                    InternalDuplex = true;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Duplex"));
                    ExecuteChange(delegate (JobData Job)
                    {
                        Job.Envelope = Envelope.SEALED;
                        Job.Duplex = true;
                    });
                }
                else
                {
                    // Any other envelope value changes only the envelope and leaves each job's
                    // duplex setting as it is.
                    ExecuteChange(delegate (JobData Job)
                    {
                        Job.Envelope = value;
                    });
                }
            }
        }

        private void Popup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Keep clicks inside the popup from bubbling up to the parent
            e.Handled = true;
        }
    }
}
