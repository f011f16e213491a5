/*
 * Adapts an Outlook meeting item to the common item interface, passing subject, sender strings,
 * recipients, attachments, body and saving through to the item.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using OlBodyFormat = Microsoft.Office.Interop.Outlook.OlBodyFormat;
using OlSaveAsType = Microsoft.Office.Interop.Outlook.OlSaveAsType;

namespace IxraTro
{
    /// <summary>
    /// Wraps an <see cref="Microsoft.Office.Interop.Outlook.MeetingItem"/> into an <see cref="IOutlookItem"/> to normalize many properties.
    /// </summary>
    internal class MeetingItemWrapper : IOutlookItem
    {
        private readonly MeetingItem Item;

        public MeetingItemWrapper(MeetingItem Item)
        {
            if (Item == null)
                throw new ArgumentNullException(nameof(Item));

            this.Item = Item;
        }

        public string Subject => Item.Subject;
        /// <summary>
        /// No sender entry is given, so callers must rely on the sender type, address and name
        /// strings, which the meeting item does supply.
        /// </summary>
        public AddressEntry Sender => null;
        public Recipients Recipients => Item.Recipients;
        public string SenderEmailType => Item.SenderEmailType;
        public string SenderEmailAddress => Item.SenderEmailAddress;
        public string SenderName => Item.SenderName;
        public Attachments Attachments => Item.Attachments;
        /// <summary>
        /// Always reported as plain text, whatever format the meeting body has.
        /// </summary>
        public OlBodyFormat BodyFormat => OlBodyFormat.olFormatPlain;
        public string Body => Item.Body;

        public void SaveAs(string Path, OlSaveAsType Type)
        {
            Item.SaveAs(Path, Type);
        }
    }
}
