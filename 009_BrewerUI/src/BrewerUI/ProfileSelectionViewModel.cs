/*
 * The profile choice of the save workflow: the profiles (deleted ones hidden), the selected one,
 * and its quick options, the files it embeds in the PDF (EmbeddedFilesList, as on the profile
 * editor's attachments card) and its document information (as on the metadata card); and, where
 * the job offers it, saving in the document's own directory (the workflow's SaveInSameDirectory).
 */
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Data;

namespace BrewerUI
{
    public class ProfileSelectionViewModel : ViewModelBase
    {
        private static readonly string[] AttachmentKeys = { "File" };

        private readonly ProfileManager Manager;
        private int InternalSelectedIndex;

        public ProfileSelectionViewModel(ProfileManager Manager)
        {
            this.Manager = Manager;
            initFromManager();
        }

        public ObservableCollection<ProfileData> ProfilesViewSource { get; private set; }

        public ICollectionView ProfilesFiltered { get; private set; }

        public ObservableCollection<Attachment> Attachments { get; private set; } = new ObservableCollection<Attachment>();

        public Attachment SelectedAttachment { get; set; }

        public bool ShowSaveInSameDirectory { get; set; }

        public bool SaveInSameDirectory
        {
            get => Manager.Connector.getPropertyAsBool("SaveInSameDirectory");
            set { Manager.Connector.setProperty("SaveInSameDirectory", value); OnPropertyChanged(); }
        }

        /// <summary>
        /// The document information of the selected profile, null without one.
        /// </summary>
        public EditorPages.ProfileSettingsMetadataViewModel Metadata { get; private set; }

        public int SelectedIndex
        {
            get => InternalSelectedIndex;
            set
            {
                InternalSelectedIndex = value;
                OnPropertyChanged();
                refresh();
            }
        }

        public ProfileData SelectedProfile =>
            SelectedIndex >= 0 && SelectedIndex < ProfilesViewSource.Count ? ProfilesViewSource[SelectedIndex] : null;

        public void initFromManager()
        {
            ProfilesViewSource = Manager.GetProfiles();
            ProfilesFiltered = new CollectionViewSource { Source = ProfilesViewSource }.View;
            ProfilesFiltered.Filter = Profile => !((ProfileData)Profile).Deleted;
            if (InternalSelectedIndex >= ProfilesViewSource.Count) InternalSelectedIndex = 0;
            refresh();
        }

        /// <summary>
        /// Reads the selected profile's quick options again; forceProfileReload first drops what
        /// the profile's model holds, after the editor saved it.
        /// </summary>
        public void refresh(bool forceProfileReload = false)
        {
            ProfileData Profile = SelectedProfile;
            if (Profile == null)
            {
                Attachments = new ObservableCollection<Attachment>();
                Metadata = null;
            }
            else
            {
                if (forceProfileReload) Profile.reinitModel();
                SettingsModel Model = Profile.Model;
                Attachments = Model.GetPropertyArray<Attachment>("EmbeddedFilesList", null, AttachmentKeys);
                Attachments.CollectionChanged += (s, e) => Model.SetPropertyArray("EmbeddedFilesList", Attachments, AttachmentKeys);
                Metadata = new EditorPages.ProfileSettingsMetadataViewModel(Model);
            }
            OnPropertyChanged(nameof(Attachments));
            OnPropertyChanged(nameof(Metadata));
        }
    }
}
