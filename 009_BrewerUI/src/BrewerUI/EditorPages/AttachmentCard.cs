/*
 * Card for one attachment. The base Attachment is rebuilt from the given attachment's File, the
 * description joins Name and PrettySize, and View is the PageAttachments instance passed in.
 */
using BrewerUI.EditorPages;
using BrewerUI.ProfileEditor;
using System;
using System.Windows.Controls;

namespace BrewerUI.EditorPages
{
    public class AttachmentCard : Attachment, ICard
    {
        public AttachmentCard(Attachment attachment, PageAttachments view) : base(attachment.File)
        {
            View = view;
        }

        public Setting Setting
        {
            get { return new Setting(Constants.AttachmentsTitle, this.Name + Constants.attachmentDescriptionSeparator + this.PrettySize, '\uE723', false, true); }
        }

        /// <summary>
        /// Always active, since the setter discards the value; IsEnabled starts false because
        /// nothing here sets it.
        /// </summary>
        public bool IsActive { get { return true; } set { } }
        public bool IsEnabled { get; set; }

        public bool Handles(Enum format)
        {
            return true;
        }

        public string CurrentUnhandledFormat { get { return I.String; } }

        public UserControl View { get; private set; }
    }
}
