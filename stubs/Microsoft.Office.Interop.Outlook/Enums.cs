/*
 * Stand-in for the Outlook interop assembly (Outlook is the host and is not here): the
 * enumerations the callers use, with Outlook's values.
 */
namespace Microsoft.Office.Interop.Outlook
{
    public enum OlItemType
    {
        olMailItem = 0,
    }

    public enum OlSaveAsType
    {
        olRTF = 1,
        olHTML = 5,
    }

    public enum OlWindowState
    {
        olMaximized = 0,
        olMinimized = 1,
        olNormalWindow = 2,
    }

    public enum OlBodyFormat
    {
        olFormatPlain = 1,
        olFormatHTML = 2,
    }

    public enum OlAttachmentType
    {
        olByValue = 1,
    }

    public enum OlMailRecipientType
    {
        olTo = 1,
        olCC = 2,
        olBCC = 3,
    }
}
