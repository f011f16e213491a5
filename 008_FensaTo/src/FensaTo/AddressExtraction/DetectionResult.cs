/*
 * Value-type record grouping an address status, an output file path, and the sender and recipient
 * addresses.
 */
using Alvavex.Wrappers;

namespace FensaTo.AddressExtraction
{
    public struct DetectionResult
    {
        public AddressStatus Status;

        public string OutputFile;

        public FairbriefAddress Sender;

        public FairbriefAddress Recipient;
    }
}
