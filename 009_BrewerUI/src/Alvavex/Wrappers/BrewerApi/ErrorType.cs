/*
 * Numbers the conversion engine's error categories upward from 20000, each member one above the
 * one before it.
 */
namespace Alvavex.Wrappers.BrewerApi
{
    public enum ErrorType
    {
        /// <summary>
        /// The only explicit value; blank lines do not affect counting, so HOCRReading is 20001,
        /// TextFormats 20002 and PDFCOS 20006. Inserting a member shifts every code below it.
        /// default(ErrorType) is 0, which names no member.
        /// </summary>
        Unknown = 20000,
        HOCRReading,

        TextFormats,
        HOCRWriting,

        IPLGenericError,

        Runtime,

        PDFCOS,
        PDFParserGeneric,

        License,
        PDFValidationGeneric,
        IOWrite,
        PasswordNotAccepted,
        Unsupported,
        PdFunction,
        IORead,
        JOB,

        LibraryLoad,
        BrewerSettingsReader,
        BrewerConversionErrorGeneric,
        BrewerPropertyError,
        PropertyValueParseError,
        ZUGFeRDXMLGenericError,
        Updator2GenericError,
        AIGenericError,
        IO,
        Printer,
        TextOverlay,
        BrewerApiJobError,
        UserCancel,
        BrewerUILoadError,
        LibJpegError,
        Encryption,
        ImageToolboxComponentLimitReached,
        PdfSemanticError,
        PdfAttachment,
        ImageToolboxSegmentOnlyBackground,
        InvoiceTooboxErrorGeneric,
        InvoiceTooboxErrorValidation,
        InvoiceTooboxErrorSEPA,
        JsonParse,
        SSL,
        Signing,
        CertifictePasswordNotAccepted,
    }
}
