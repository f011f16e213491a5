/*
 * Workflow card "run programs": the profile's Programs list, one WorkflowCmdViewModel each, on
 * while the ExecuteProgram bit of OcrActions is set. Its page adds a new program; a program whose
 * path is emptied leaves the list. Every change writes the list back.
 */
using BrewerUI.Properties;
using System;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowCmdAgregatorViewModel : ViewModelBase, ICard {

        private static readonly string[] Keys = { "ProgramCmd", "ArgumentsCmd" };

        private readonly SettingsModel Model;
        private WorkflowCmdViewModel NewProgram;

        public WorkflowCmdAgregatorViewModel(SettingsModel Model) {
            this.Model = Model;
            Programs = new ObservableCollection<Cmd>(Model.GetPropertyArray<Cmd>("Programs", null, Keys).Select(C => new WorkflowCmdViewModel(C, ProgramChanged)));
            Programs.CollectionChanged += (s, e) => Save();
        }

        public ObservableCollection<Cmd> Programs { get; }

        private void ProgramChanged(WorkflowCmdViewModel Cmd, bool Add) {
            if (Cmd != null && Add && !Programs.Contains(Cmd)) {
                Programs.Add(Cmd);
                NewProgram = null;
            } else if (Cmd != null && !Add) {
                Programs.Remove(Cmd);
            } else {
                Save();
            }
        }

        private void Save() {
            Model.SetPropertyArray("Programs", Programs, Keys);
            IsActive = Programs.Count > 0;
        }

        public Setting Setting => new Setting(Settings.Default.WorkflowCmdTitle, "WorkflowCmdDescription", '\uE756');

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(ActionMask.ExecuteProgram); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)ActionMask.ExecuteProgram : Mask & ~(int)ActionMask.ExecuteProgram);
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
        }

        /// <summary>
        /// A fresh program page each time the card is opened with nothing typed in the last one.
        /// </summary>
        public UserControl View => (NewProgram ?? (NewProgram = new WorkflowCmdViewModel(ProgramChanged))).View;

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(Settings.Default.WorkflowCmdTitle);
    }
}
