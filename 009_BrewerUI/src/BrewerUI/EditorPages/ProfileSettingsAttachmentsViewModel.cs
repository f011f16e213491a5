/*
 * Attachments card: the files embedded in the PDF (EmbeddedFilesList). Every change of the list is
 * written back at once; the card is on while the list holds a file, and switching it off empties it.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsAttachmentsViewModel : ViewModelBase, ICard
    {
        private static readonly string[] Keys = { "File" };

        private readonly SettingsModel Model;
        private PageAttachments InternalView;

        public ProfileSettingsAttachmentsViewModel(SettingsModel Model)
        {
            this.Model = Model;
            Attachments = Model.GetPropertyArray<Attachment>("EmbeddedFilesList", null, Keys);
            Attachments.CollectionChanged += (s, e) => Model.SetPropertyArray("EmbeddedFilesList", Attachments, Keys);
        }

        public ObservableCollection<Attachment> Attachments { get; }

        public Setting Setting => new Setting(Constants.AttachmentsTitle, "AttachmentsDescription", '\uE723');

        public bool IsActive
        {
            get { return Attachments.Count > 0; }
            set
            {
                if (!value)
                {
                    Attachments.Clear();
                }
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get; set; } = true;

        public string CurrentUnhandledFormat => "";

        public bool Handles(Enum format)
        {
            return true;
        }

        public UserControl View => InternalView ?? (InternalView = new PageAttachments(this));

        public override string LocalizedTitle => PublicVoidProxyElements.Peek(Constants.AttachmentsTitle);
    }
}
