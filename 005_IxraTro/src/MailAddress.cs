using System.Collections.Generic;
using System.Net;

namespace IxraTro
{
    /// <summary>
    /// Wrapper for a mail address.
    /// </summary>
    internal class MailAddress
    {
        /// <summary>
        /// Recipient name.
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Recipient address.
        /// </summary>
        public string Address { get; set; }

        /// <summary>
        /// Recipient type.
        /// </summary>
        public AddressType Type { get; set; }

        /// <summary>
        /// Name is optional; a null Name makes both text forms fall back to the bare address.
        /// </summary>
        public MailAddress(AddressType Type, string Address, string Name = null)
        {
            this.Type = Type;
            this.Address = Address;
            this.Name = Name;
        }

        /// <summary>
        /// Joins a list of recipients.
        /// </summary>
        public static string JoinMails(IEnumerable<MailAddress> Mails)
        {
            return string.Join("; ", Mails);
        }

        /// <summary>
        /// Creates a string representation convenient for inserting into an email body.
        /// </summary>
        public string ToHTMLString()
        {
            // With no usable address only the encoded name is returned; if both are blank the
            // result is empty or null.
            if (string.IsNullOrWhiteSpace(Address))
                return WebUtility.HtmlEncode(Name);

            string EncodedAddress = WebUtility.HtmlEncode(Address);

            if (string.IsNullOrWhiteSpace(Name))
                return EncodedAddress;

            // The angle brackets are written as entities so they show as text around the link
            // instead of being read as markup.
            return WebUtility.HtmlEncode(Name) + " &lt;<a href=\"mailto:" + EncodedAddress + "\">" + EncodedAddress + "</a>&gt;";
        }

        /// <summary>
        /// Returns a string representation of the recipient.
        /// </summary>
        public override string ToString()
        {
            // Unlike ToHTMLString, nothing is encoded here, so this form is for plain text only.
            if (string.IsNullOrWhiteSpace(Address))
                return Name;

            if (string.IsNullOrWhiteSpace(Name))
                return Address;

            return Name + " <" + Address + ">";
        }

        public enum AddressType
        {
            Sender,
            Recipient,
            CC,
            BCC
        }
    }
}
