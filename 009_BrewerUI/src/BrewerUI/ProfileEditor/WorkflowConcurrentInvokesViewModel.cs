/*
 * Presents the model's allow-concurrent-runs flag as a card with no page of its own. View is null,
 * and the card accepts every format.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;
using BrewerUI.Properties;

namespace BrewerUI.ProfileEditor {
    public class WorkflowConcurrentInvokesViewModel : ViewModelBase, ICard, INotifyPropertyChanged {

        public const String TitleKey = "WorkflowConcurrentInvokes";
        public const String DescriptionKey = "WorkflowConcurrentInvokesDescription";

        private readonly SettingsModel Model;

        public WorkflowConcurrentInvokesViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        public Setting Setting {
            get {
                return new Setting(Settings.Default.ConcurrentInvokesTitle, Settings.Default.ConcurrentInvokesDescription, '\uE640', false, false);
            }
        }

        public bool IsActive {
            get {
                return Model.GetProperty( Settings.Default.AllowConcurrent).asBool();
            }
            // The model is written only when the value changes, so setting the current state again
            // leaves the model untouched.
            set {
                if (value != IsActive)
                    Model.SetProperty(Settings.Default.AllowConcurrent, value);
            }
        }

        public bool IsEnabled {
            // Always true.
            get { return true; }
            set { }
        }

        public string CurrentUnhandledFormat { get { return Settings.Default.Empty; } }

        public bool Handles(Enum format) {
            return true;
        }

        public UserControl View {
            get { return null; }
        }
    }
}
