/*
 * Adapts an Outlook appointment to the common item interface, taking sender details from its
 * organizer.
 */
using System;
using Microsoft.Office.Interop.Outlook;
using OlBodyFormat = Microsoft.Office.Interop.Outlook.OlBodyFormat;
using OlSaveAsType = Microsoft.Office.Interop.Outlook.OlSaveAsType;

namespace IxraTro
{
    /// <summary>
    /// Wraps an <see cref="Microsoft.Office.Interop.Outlook.AppointmentItem"/> into an <see cref="IOutlookItem"/> to normalize many properties.
    /// </summary>
    internal class AppointmentItemWrapper : IOutlookItem
    {
        private readonly AppointmentItem Item;

        public AppointmentItemWrapper(AppointmentItem Item)
        {
            if (Item == null)
                throw new ArgumentNullException(nameof(Item));

            this.Item = Item;
        }

        public string Subject => Item.Subject;
        /// <summary>
        /// No sender entry is given; the three sender strings below come from the organizer
        /// instead.
        /// </summary>
        public AddressEntry Sender => null;
        public Recipients Recipients => Item.Recipients;
        /// <summary>
        /// The organizer is looked up on each read; if there is none, the null-conditional yields
        /// null instead of throwing.
        /// </summary>
        public string SenderEmailType => Item.GetOrganizer()?.Type;
        public string SenderEmailAddress => Item.GetOrganizer()?.Address;
        public string SenderName => Item.GetOrganizer()?.Name;
        public Attachments Attachments => Item.Attachments;
        /// <summary>
        /// Reported as plain text, whatever format the appointment body really has.
        /// </summary>
        public OlBodyFormat BodyFormat => OlBodyFormat.olFormatPlain;
        public string Body => Item.Body;

        public void SaveAs(string Path, OlSaveAsType Type)
        {
            Item.SaveAs(Path, Type);
        }
    }
}
