/*
 * Keys for text toolbox properties; Unknown is zero, so an unset value reads as Unknown.
 */
namespace Alvavex.Wrappers
{
    public enum TextToolboxProperty
    {
        Unknown,
        InputFilename,
        AddressRecognition,
        Output,
        TestRecipient,
        TestSender,
        TestRecipientSender,
        TraceFilename,
    }
}
