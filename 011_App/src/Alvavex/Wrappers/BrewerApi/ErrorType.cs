namespace Alvavex.Wrappers.BrewerApi
{
	/// <summary>
	/// Fehlertypen des ALVAVEX Brewer API Wrappers
	/// </summary>
	public enum ErrorType
	{
        Unknown = 20000,
		HOCRReading = 20001,
		TextFormats,
		HOCRWriting,
		IPLGenericError,
		Runtime,
		/// <summary>
		/// Es ist ein Fehler im internen PDF-Format aufgetreten
		/// </summary>
		PDFCOS,
		/// <summary>
		/// alvavex::CPDFParserException, alvavex::PDFParserException
		/// Ein Fehler ist beim Lesen des Quell-PDFs aufgetreten
		/// </summary>
		PDFParserGeneric,
		/// <summary>
		/// alvavex/ipl::LicenseException
		/// Fehler bezogen auf die License
		/// </summary>
		License,
		/// <summary>
		/// Fehler beim Validieren des PDFs
		/// </summary>
		PDFValidationGeneric,
		/// <summary>
		/// Fehler beim Schreiben auf die Festplatte (Keine Schreibrechte)
		/// alvavex/ipl: IOException
		/// </summary>
		IOWrite,
		/// <summary>
		/// Das angegebene Passwort reichte nicht aus, um das Dokument zu öffnen
		/// </summary>
		PasswordNotAccepted,
		Unsupported,
		PdFunction,
		/// <summary>
		/// Fehler beim Lesen von der Festplatte (Zugriffsverweigerung, Dateiname existiert nicht)
		/// alvavex/ipl: IOException
		/// </summary>
		IORead,
		JOB,
		LibraryLoad,
		BrewerSettingsReader,
		BrewerConversionErrorGeneric,
		BrewerPropertyError,
		PropertyValueParseError,
		ZUGFeRDXMLGenericError,
		Updator2GenericError,
		/// <summary>
		/// Generic exception with AIData as base class
		/// </summary>
		AIGenericError,
		/// <summary>
		/// General IO exception
		/// </summary>
		IO,
        /// <summary>
        /// Printing failed, printer not found, ...
        /// </summary>
        Printer,
        /// <summary>
        /// Fehler im internen Wandlungsvorgang, PolyRender-Fehler
        /// alvavex/ipl: TextOverlayException
        /// </summary>
        TextOverlay,
        /// <summary>
        /// ISimpleFeature.Execute schlägt fehl (Falsche Einstellung, ...)
        /// </summary>
        BrewerApiJobError,
		/// <summary>
		/// Fehler im internen Wandlungsvorgang, UserCancel
		/// alvavex/ipl: UserCancelException
		/// </summary>
		UserCancel,
		/// <summary>
		/// Fehler beim Nachladen der Brewer UI, z. B.C:\Brewer_24 statt C:\Brewer
		/// </summary>
		BrewerUILoadError,
		/// <summary>
		/// Fehler aus der internen LibJpeg
		/// </summary>
		LibJpegError,
		Encryption,
        /// <summary>
        /// Eine Objekt-Grupe enthält zuviele Objekte
        /// </summary>
		ImageToolboxComponentLimitReached,
        /// <summary>
        /// Das Dokument ist nicht in PDF/A-4 konform da keine beschreibbaren Attribut-Objekte vorhanden sind, welche für die eindeutige Zuordnung vom Inhalt und dessen Tags verwendet werden
        /// Betrifft vor allem Artworks oder Scans
        /// </summary>
		PdfSemanticError,
		PdfAttachment,
        /// <summary>
        /// Die Funktion ist nur für das Hintergrundelement verfügbar
        /// </summary>
		ImageToolboxSegmentOnlyBackground,
        /// <summary>
        /// Generischer ZUGFeRD-Fehler im Wandlungsvorgang
        /// </summary>
        InvoiceTooboxErrorGeneric,
        /// <summary>
        /// Validierungsfehler im Wandlungsvorgang
        /// </summary>
        InvoiceTooboxErrorValidation,
        /// <summary>
        /// SEPA-Fehler im Wandlungsvorgang
        /// </summary>
        InvoiceTooboxErrorSEPA,
		JsonParse,
		/// <summary>
		/// Fehler im HTTPS-Verkehr, z.B. die Gegenseite schließt das SSL-Handshake unerwartet
		/// </summary>
		SSL,
		/// <summary>
		/// Der ALVAVEXSignature-Dienst meldet einen Fehler im Signaturprozess
		/// </summary>
		Signing,
		/// <summary>
		/// Das eingegebene Signatur-Zertifikatspasswort wird nicht akzeptiert
		/// </summary>
		CertifictePasswordNotAccepted,
	}
}
