/*
 * Presents a file to be added before the output as a profile-editor card. The card is always
 * active, accepts every format and shows the supplements page passed in as its view.
 */
using System;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public class FilePreppendCard : FileAdd, ProfileEditor.ICard
    {
        public FilePreppendCard(FileAdd attachment, PageSupplements view) : base(attachment.File)
        {
            View = view;
        }

        public ProfileEditor.Setting Setting => new ProfileEditor.Setting("ProfileAppendTitle", Name + "; " + PrettySize, '\xE636');
        public bool IsActive { get { return true; } set { } }
        /// <summary>
        /// Defaults to false, unlike the view-model cards, which start enabled.
        /// </summary>
        public bool IsEnabled { get; set; }

        public bool Handles(Enum format)
        {
            return true;
        }

        public string CurrentUnhandledFormat { get { return ""; } }
        public UserControl View { get; private set; }
    }
}
