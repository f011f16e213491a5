/*
 * Adapts an Outlook mail item to the common item interface, handing each property and the save
 * call straight through to the item.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using OlBodyFormat = Microsoft.Office.Interop.Outlook.OlBodyFormat;
using OlSaveAsType = Microsoft.Office.Interop.Outlook.OlSaveAsType;

namespace IxraTro
{
    /// <summary>
    /// Wraps an <see cref="Microsoft.Office.Interop.Outlook.MailItem"/> into an <see cref="IOutlookItem"/> to normalize many properties.
    /// </summary>
    internal class MailItemWrapper : IOutlookItem
    {
        private readonly MailItem Item;

        public MailItemWrapper(MailItem Item)
        {
            // A null item is refused at construction, so every property below can read Item
            // without a null check.
            if (Item == null)
                throw new ArgumentNullException(nameof(Item));

            this.Item = Item;
        }

        public string Subject => Item.Subject;
        /// <summary>
        /// Unlike the meeting and appointment wrappers, a mail item gives both a real sender entry
        /// and its real body format.
        /// </summary>
        public AddressEntry Sender => Item.Sender;
        public Recipients Recipients => Item.Recipients;
        public string SenderEmailType => Item.SenderEmailType;
        public string SenderEmailAddress => Item.SenderEmailAddress;
        public string SenderName => Item.SenderName;
        public Attachments Attachments => Item.Attachments;
        public OlBodyFormat BodyFormat => Item.BodyFormat;
        public string Body => Item.Body;

        public void SaveAs(string Path, OlSaveAsType Type)
        {
            Item.SaveAs(Path, Type);
        }
    }
}
