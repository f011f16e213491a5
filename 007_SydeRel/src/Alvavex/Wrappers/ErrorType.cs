/*
 * Names the PDF module's error categories as consecutive integer codes, with Unknown at 20000 and
 * each following member one higher, up to 20042.
 */
namespace Alvavex.Wrappers
{
    /// <summary>
    /// Lists PDF module error types
    /// </summary>
    public enum ErrorType
    {
        /// <summary>
        /// Unknown takes the lowest value, so any number below 20000 cast to this enum compiles but
        /// matches no named member.
        /// </summary>
        Unknown = 20000,
        HOCRReading = 20001,
        TextFormats = 20002,
        HOCRWriting = 20003,
        IPLGenericError = 20004,
        Runtime = 20005,
        PDFCOS = 20006,
        PDFParserGeneric = 20007,
        License = 20008,
        PDFValidationGeneric = 20009,
        IOWrite = 20010,
        PasswordNotAccepted = 20011,
        Unsupported = 20012,
        PdFunction = 20013,
        IORead = 20014,
        JOB = 20015,
        LibraryLoad = 20016,
        BrewerSettingsReader = 20017,
        BrewerConversionErrorGeneric = 20018,
        BrewerPropertyError = 20019,
        PropertyValueParseError = 20020,
        ZUGFeRDXMLGenericError = 20021,
        Updator2GenericError = 20022,
        AIGenericError = 20023,
        IO = 20024,
        Printer = 20025,
        TextOverlay = 20026,
        BrewerApiJobError = 20027,
        UserCancel = 20028,
        BrewerUILoadError = 20029,
        LibJpegError = 20030,
        Encryption = 20031,
        ImageToolboxComponentLimitReached = 20032,
        PdfSemanticError = 20033,
        PdfAttachment = 20034,
        ImageToolboxSegmentOnlyBackground = 20035,
        InvoiceTooboxErrorGeneric = 20036,
        InvoiceTooboxErrorValidation = 20037,
        InvoiceTooboxErrorSEPA = 20038,
        JsonParse = 20039,
        SSL = 20040,
        Signing = 20041,
        /// <summary>
        /// The sequence has no gaps up to here; a member appended as 20043 keeps the codes
        /// contiguous.
        /// </summary>
        CertifictePasswordNotAccepted = 20042
    }
}
