/*
 * Whether an address is the sender or the recipient.
 */
namespace FensaTo.AddressExtraction
{
    public enum AddressType
    {
        Sender,
        Recipient
    }
}
