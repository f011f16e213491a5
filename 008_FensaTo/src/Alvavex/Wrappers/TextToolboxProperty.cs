/*
 * Kinds of settings a text toolbox entry can refer to, starting with Unknown.
 */
namespace Alvavex.Wrappers
{
    public enum TextToolboxProperty { Unknown, InputFilename, AddressRecognition, Output, TestRecipient, TestSender, TestRecipientSender, TraceFilename }
}
