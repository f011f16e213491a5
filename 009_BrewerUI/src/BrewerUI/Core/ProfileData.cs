/*
 * One profile of the engine ("Profiles/<id>"): its title and description beside the settings
 * ("Profiles/<id>/Configuration") that its Model edits. Edits stay in the model's cache until the
 * ProfileManager saves them; Rollback drops them.
 */
namespace BrewerUI
{
    public class ProfileData
    {
        private readonly SettingsConnector Connector;
        private SettingsModel InternalModel;
        private string InternalTitle;
        private string InternalDescription;
        private string SavedTitle;
        private string SavedDescription;
        private bool Changed;

        public ProfileData(string ID, SettingsConnector Connector, string Title, string Description, bool ReadOnly, bool Deleted)
        {
            this.ID = ID;
            this.Connector = Connector;
            InternalTitle = SavedTitle = Title;
            InternalDescription = SavedDescription = Description;
            Editable = !ReadOnly;
            this.Deleted = Deleted;
            reinitModel();
        }

        public string ID { get; }

        public string Path => "Profiles/" + ID;

        public string ConfigurationPath => Path + "/Configuration";

        public bool Editable { get; }

        public bool Deleted { get; set; }

        public string Title
        {
            get => InternalTitle;
            set { if (InternalTitle != value) { InternalTitle = value; Changed = true; } }
        }

        public string Description
        {
            get => InternalDescription;
            set { if (InternalDescription != value) { InternalDescription = value; Changed = true; } }
        }

        public bool TitleLocked => Connector.propertyIsLocked(Path, "Title");

        public bool DescriptionLocked => Connector.propertyIsLocked(Path, "Description");

        /// <summary>
        /// A model handed over from another profile is moved to this profile's scope, so its
        /// pending edits are saved here.
        /// </summary>
        public SettingsModel Model
        {
            get => InternalModel;
            set
            {
                InternalModel = value;
                InternalModel.BasePath = ConfigurationPath;
            }
        }

        public void reinitModel()
        {
            InternalModel = new SettingsModel(Connector, ConfigurationPath);
        }

        public bool HasModifications()
        {
            return Changed || InternalModel.HasModifications;
        }

        /// <summary>
        /// A profile without a title cannot be saved.
        /// </summary>
        public bool HasIssues(out string Issues)
        {
            Issues = string.IsNullOrWhiteSpace(Title) ? "The profile has no title." : "";
            return Issues.Length > 0;
        }

        public void SetChanged()
        {
            Changed = true;
        }

        public void SetUnchanged()
        {
            Changed = false;
            SavedTitle = InternalTitle;
            SavedDescription = InternalDescription;
        }

        public void Rollback()
        {
            InternalModel.ClearCache();
            InternalTitle = SavedTitle;
            InternalDescription = SavedDescription;
            Changed = false;
        }

        /// <summary>
        /// Writes title, description, deletion and the edited settings to the engine.
        /// </summary>
        internal void Commit()
        {
            Connector.setProperty(new[] { Path, "Title" }, Title);
            Connector.setProperty(new[] { Path, "Description" }, Description);
            Connector.setProperty(new[] { Path, "Deleted" }, Deleted);
            InternalModel.SaveCache();
            SetUnchanged();
        }
    }
}
