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
    public class WorkflowCmdAgregatorViewModel : WorkflowActionCardViewModel {

        private static readonly string[] Keys = { "ProgramCmd", "ArgumentsCmd" };

        private WorkflowCmdViewModel NewProgram;

        public WorkflowCmdAgregatorViewModel(SettingsModel Model)
            : base(Model, ActionMask.ExecuteProgram, Settings.Default.WorkflowCmdTitle, "WorkflowCmdDescription", '\uE756') {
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

        /// <summary>
        /// A fresh program page each time the card is opened with nothing typed in the last one.
        /// </summary>
        public override UserControl View => (NewProgram ?? (NewProgram = new WorkflowCmdViewModel(ProgramChanged))).View;
    }
}
