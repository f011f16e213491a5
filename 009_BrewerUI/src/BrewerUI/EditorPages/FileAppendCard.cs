/*
 * Presents a file to be added after the output as a profile-editor card. The card is always
 * active, accepts every format and shows the supplements page passed in as its view.
 */
using System;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public class FileAppendCard : FileAdd, ProfileEditor.ICard
    {
        public FileAppendCard(FileAdd attachment, PageSupplements view) : base(attachment.File)
        {
            View = view;
        }

        public ProfileEditor.Setting Setting => new ProfileEditor.Setting("ProfileAppendTitle", Name + "; " + PrettySize, '\xE637');
        /// <summary>
        /// The setter does nothing, so the card cannot be switched off.
        /// </summary>
        public bool IsActive { get { return true; } set { } }
        public bool IsEnabled { get; set; }

        public bool Handles(Enum format)
        {
            return true;
        }

        public string CurrentUnhandledFormat { get { return ""; } }
        public UserControl View { get; private set; }
    }
}
