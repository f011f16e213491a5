/*
 * Code-behind for an action tile's header. It applies a change to every job in its bound Jobs
 * collection, exposes a way to close its popup, and can tell bindings to refresh all properties at
 * once.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace FensaTo.UI.GridSettings
{
    /// <summary>
    /// Interaction logic for ActionTileHeader.xaml
    /// </summary>
    public partial class ActionTileHeader : UserControl, INotifyPropertyChanged
    {
        public ActionTileHeader()
        {
            InitializeComponent();

            // The header popup is closed by unchecking PopupButton.
            CloseHeaderPopup = () =>
            {
                PopupButton.IsChecked = false;
            };
        }

        [Bindable(true)]
        public static readonly DependencyProperty JobsProperty = DependencyProperty.Register("Jobs", typeof(ObservableCollection<JobData>), typeof(ActionTileHeader));

        public ObservableCollection<JobData> Jobs
        {
            get => (ObservableCollection<JobData>)GetValue(JobsProperty);
            set => SetValue(JobsProperty, value);
        }

        /// <summary>
        /// Runs ChangeFunc once per job and returns after all calls finish. The calls may run at
        /// the same time on worker threads, so ChangeFunc must not assume the UI thread or share
        /// state without guarding it. A null Jobs throws ArgumentNullException.
        /// </summary>
        public void ExecuteChange(Action<JobData> ChangeFunc)
        {
            Parallel.ForEach(Jobs, J =>
            {
                ChangeFunc(J);
            });
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyAllPropertiesHaveChanged()
        {
            // A null property name in PropertyChangedEventArgs means that every property of this
            // object changed, so all bindings on it re-read their values.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        }

        private void Popup_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // Marking the event handled stops the mouse-down from bubbling past the popup.
            e.Handled = true;
        }

        public Action CloseHeaderPopup { get; }
    }
}
