using Microsoft.Office.Interop.Outlook;

namespace IxraTro
{
    /// <summary>
    /// An Outlook item normalized to the fields the conversion reads, whatever its kind (mail,
    /// meeting request, appointment). Built by <see cref="OutlookAddinFactory.Build"/>.
    /// </summary>
    internal interface IOutlookItem
    {
        string Subject { get; }
        AddressEntry Sender { get; }
        Recipients Recipients { get; }
        string SenderEmailType { get; }
        string SenderEmailAddress { get; }
        string SenderName { get; }
        Attachments Attachments { get; }
        OlBodyFormat BodyFormat { get; }
        string Body { get; }

        void SaveAs(string Path, OlSaveAsType Type);
    }
}
