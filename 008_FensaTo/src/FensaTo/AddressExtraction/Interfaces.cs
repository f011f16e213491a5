using System;
using Alvavex.Wrappers;

namespace FensaTo.AddressExtraction
{
    /// <summary>
    /// Turns recognised page text into letter metadata; the implementation must stay stateless so
    /// one instance can serve parallel calls.
    /// </summary>
    public interface IAddressExtractor
    {
        /// <summary>
        /// Thread safe. Stateless.
        /// </summary>
        LetterMetadata GetLetterAddresses(string HOCR);
    }

    public interface IAddressTokenizer
    {
        /// <summary>
        /// Thread safe.
        /// </summary>
        FairbriefAddress Tokenize(string Address, AddressType Type);
    }

    public interface IAddressValidator
    {
        /// <summary>
        /// Thread safe.
        /// </summary>
        AddressStatus Validate(string Sender, string Recipient);
    }
}
