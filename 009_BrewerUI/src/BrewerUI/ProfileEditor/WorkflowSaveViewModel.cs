/*
 * Workflow card "save to a file": on while the profile saves somewhere other than memory. The page
 * edits where (SaveLocation, DestinationDirectory), what happens to an existing file
 * (FileExistsAction) and shows the output name that the name card edits.
 */
using BrewerUI.Properties;
using System;
using System.IO;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowSaveViewModel : ViewModelBase, ICard {

        public const String TitleKey = "WorkflowSave";
        public const String DescriptionKey = "WorkflowSaveDescription";

        private readonly Action NameViewNavigator;
        private PageWorkflowSave InternalView;

        public WorkflowSaveViewModel(SettingsModel Model, Action NameViewNavigator) {
            this.Model = Model;
            this.NameViewNavigator = NameViewNavigator;
        }

        public SettingsModel Model { get; }

        public SettingsConnector Connector => Model.Connector;

        public Setting Setting => new Setting(TitleKey, DescriptionKey, '\uE74E');

        public SaveLocation SaveLocation {
            get { return Model.GetProperty("SaveLocation").asEnum<SaveLocation>(); }
            set { Model.SetProperty("SaveLocation", (int)value); NotifyAllPropertiesHaveChanged(); }
        }

        /// <summary>
        /// Off means the document stays in memory; switching on again saves to the documents folder.
        /// </summary>
        public bool IsActive {
            get { return SaveLocation != SaveLocation.Memory; }
            set {
                if (value != IsActive) {
                    SaveLocation = value ? SaveLocation.Documents : SaveLocation.Memory;
                }
            }
        }

        /// <summary>
        /// The profile saves to its own folder (DestinationDirectory) rather than a fixed place.
        /// </summary>
        public bool SaveLocationCustom {
            get { return SaveLocation == SaveLocation.Predefined; }
            set { SaveLocation = value ? SaveLocation.Predefined : SaveLocation.Documents; }
        }

        public string DestinationDirectory {
            get { return Model.GetProperty("DestinationDirectory").asString(); }
            set { Model.SetProperty("DestinationDirectory", value); OnPropertyChanged(); }
        }

        /// <summary>
        /// The index of the FileExists action for an existing file.
        /// </summary>
        public int OverWrite {
            get { return Model.GetProperty("FileExistsAction").asInt(); }
            set { Model.SetProperty("FileExistsAction", value); OnPropertyChanged(); }
        }

        public string FileName => Path.GetFileNameWithoutExtension(Model.GetProperty(Settings.Default.OutputFilename).asString());

        public string Extension => Path.GetExtension(Model.GetProperty(Settings.Default.OutputFilename).asString()).TrimStart('.');

        public void GoToNameView() {
            NameViewNavigator?.Invoke();
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
        }

        public UserControl View => InternalView ?? (InternalView = new PageWorkflowSave(this));

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(TitleKey);
    }
}
