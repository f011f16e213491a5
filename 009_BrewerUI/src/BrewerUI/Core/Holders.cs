/*
 * Plain-named constant holders, and the placeholder of the hidden pool Str, that the first
 * commit's files read and lack. The engine keys and commands are the ones the engine stand-in
 * (stubs/engine/dll/AlvavexConverter.c) serves.
 */
namespace BrewerUI
{
    internal static class Default
    {
        public const string String = "";
    }

    internal static class Log
    {
        public const string EnglishUSLocale = "en-US";
    }

    internal static class R
    {
        public const string ProductIcon = "/PellaNor;component/Resources/brewer_256.png";

        internal static class Core
        {
            public const string Comma = "\"";
            public const string FileProgram = "explorer.exe";
            public const string Zero = "";
            public const string JobsCount = nameof(JobsCount);
            public const string JobsCompleted = nameof(JobsCompleted);
            public const string JobsError = nameof(JobsError);
            public const string Notification = nameof(Notification);
            public const string BatchJobsCompleted = "All jobs completed";
            public const string BatchJobsAllErrors = "All jobs failed";
            public const string BatchJobsSomeErrors = "Some jobs failed";
        }

        internal static class Crypt
        {
            public const string JobEntryFileAbsolutePath = "Settings/Crypt/InputFile";
            public const string JobEntryFormat = "Settings/Crypt/Format";
            public const string JobEntryPassword = "Settings/Crypt/Password";
            public const string JobEntryUserPassword = "Settings/Crypt/UserPassword";
            public const string JobEntryOwnerPassword = "Settings/Crypt/OwnerPassword";
            public const string JobEntryOverwrite = "Settings/Crypt/Overwrite";
            public const string JobEntryPermAnnotations = "Settings/Crypt/PermAnnotations";
            public const string JobEntryPermAssemble = "Settings/Crypt/PermAssemble";
            public const string JobEntryPermCopy = "Settings/Crypt/PermCopy";
            public const string JobEntryPermContentAccess = "Settings/Crypt/PermContentAccess";
            public const string JobEntryPermFillFormnFields = "Settings/Crypt/PermFillFormFields";
            public const string JobEntryPermModify = "Settings/Crypt/PermModify";
            public const string JobEntryPermPrint = "Settings/Crypt/PermPrint";
            public const string JobEntryEncryptionExecutor = "Crypt/Encrypt";
            public const string JobEntryDecryptionExecutor = "Crypt/Decrypt";
            public const string JobEntryEncryptionCancelExecutor = "Crypt/CancelEncrypt";
            public const string JobEntryDecryptionCancelExecutor = "Crypt/CancelDecrypt";
            public const string JobEntryEncryptionFinalFileName = "Settings/Crypt/FinalFileName";
            public const string JobEntryDecryptionFinalFileName = "Settings/Crypt/FinalFileName";
            public const string JobEntryProgressJson = "Job/Status/Json";
            public const string JobEntryProgressJsonCompleted = "Job/Status/Json";
            public const string JobEntryProgressEncryptionJsonCompleted = "Job/Status/Json";
            public const string OperationExecuted = "TotalObjects";
            public const string OperationCompleted = "CurrentObject";
            public const string Password = nameof(Password);
            public const string About1 = "FileEncryptAbout1";
            public const string About2 = "FileEncryptAbout2";
            public const string AllowedCharacters = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789!#$%&()*+,-./:;<=>?@[]^_{|}~";
            public const string ErrorWrongDecryptPassword = "The password is wrong.";
            public const string ErrorDecryptFileFormat = "The file cannot be decrypted: ";
        }
    }
}

namespace BrewerUI
{
    /// <summary>
    /// Placeholder of the hidden string pool Str (its text is not in the code and is not decoded
    /// here): each called member holds its own name, per the project's placeholder rule.
    /// </summary>
    internal static class Str
    {
        public const string PROXY = nameof(PROXY);
        public const string ENABLE = nameof(ENABLE);
        public const string Host = nameof(Host);
        public const string PROXY_PORT = nameof(PROXY_PORT);
        public const string Username = nameof(Username);
        public const string Password = nameof(Password);
        public const string AdAutomationHelpText = nameof(AdAutomationHelpText);
        public const string AdAutomationName = nameof(AdAutomationName);
        public const string AdName = nameof(AdName);
        public const string Ads = nameof(Ads);
        public const string AdsAltTextServiceExtension = nameof(AdsAltTextServiceExtension);
        public const string AdsBaseAddress = nameof(AdsBaseAddress);
        public const string AdsRedirectAddress = nameof(AdsRedirectAddress);
        public const string Blank = nameof(Blank);
        public const string Briefpapier = nameof(Briefpapier);
        public const string BriefpapierCreated = nameof(BriefpapierCreated);
        public const string CiiFailure = nameof(CiiFailure);
        public const string CiiSuccess = nameof(CiiSuccess);
        public const string CopyrightValue = nameof(CopyrightValue);
        public const string DE = nameof(DE);
        public const string DataFolderName = nameof(DataFolderName);
        public const string DebugPath1 = nameof(DebugPath1);
        public const string Documents = nameof(Documents);
        public const string DocumentsCreated = nameof(DocumentsCreated);
        public const string DoubleQuote = nameof(DoubleQuote);
        public const string DoxiviewInvoke = nameof(DoxiviewInvoke);
        public const string EInvoicesCreated = nameof(EInvoicesCreated);
        public const string EN = nameof(EN);
        public const string EPDF = nameof(EPDF);
        public const string EPDFCreated = nameof(EPDFCreated);
        public const string Encrypted = nameof(Encrypted);
        public const string EncryptedCreated = nameof(EncryptedCreated);
        public const string ErrorLoadAddinFormat = nameof(ErrorLoadAddinFormat);
        public const string ExtensionAPI32 = nameof(ExtensionAPI32);
        public const string FR = nameof(FR);
        public const string FacturaeFailure = nameof(FacturaeFailure);
        public const string FacturaeSuccess = nameof(FacturaeSuccess);
        public const string HelpText = nameof(HelpText);
        public const string HostFilled = nameof(HostFilled);
        public const string MANAGE = nameof(MANAGE);
        public const string REGISTRY_INPROCSERVER32 = nameof(REGISTRY_INPROCSERVER32);
        public const string RegsvrInstallFlag = nameof(RegsvrInstallFlag);
        public const string RegsvrUninstallFlag = nameof(RegsvrUninstallFlag);
        public const string Slash = nameof(Slash);
        public const string Statistics = nameof(Statistics);
        public const string TestingAllowed = nameof(TestingAllowed);
        public const string TracesName = nameof(TracesName);
        public const string UserPDF1_DoxiviewInstalled = nameof(UserPDF1_DoxiviewInstalled);
        public const string UserPDF1_InstallPath = nameof(UserPDF1_InstallPath);
        public const string UserPDF1_PostScript = nameof(UserPDF1_PostScript);
        public const string UserPDF1_Side = nameof(UserPDF1_Side);
        public const string UserPDF1_UseDoxiview = nameof(UserPDF1_UseDoxiview);
        public const string UserPDF1_UsePostScript = nameof(UserPDF1_UsePostScript);
        public const string XrechnungFailure = nameof(XrechnungFailure);
        public const string XrechnungSuccess = nameof(XrechnungSuccess);
        public const string dll = nameof(dll);
        public const string explorer_exe = nameof(explorer_exe);
        public const string regsvr32 = nameof(regsvr32);
        public const string runas = nameof(runas);
    }

    /// <summary>
    /// The PDF toolbox's keys of the documents' rotations (the whole document, and "+ page index").
    /// </summary>
    internal static class FreeLocalVars
    {
        public const string kPropertyKeyRotation = "Rotation";
        public const string kPropertyKeyPageRotation = "PageRotation.";
    }

    /// <summary>
    /// Readable-named texts and keys that the pages read through Strings, each the plain value its
    /// name implies (file extensions, separators, resource and localization keys).
    /// </summary>
    internal static class Strings
    {
        public static string Comma() => ", ";
        public static string Space() => " ";
        public static string FloralWhite() => "FloralWhite";
        public static string Gray() => "Gray";
        public static string Note() => "Note";
        public static string PagePermissionsRestrictions() => "PagePermissionsRestrictions";
        public static string PageStationery() => "PageStationery";
        public static string PageStationeryNameFilter() => "PDF, TIFF, JPG|*.pdf;*.tif;*.tiff;*.jpg";
        public static string PageStationery_Jpg() => ".jpg";
        public static string PageStationery_NoHint() => "";
        public static string PageStationery_OutlineLight() => "OutlineLight";
        public static string PageStationery_Pdf() => ".pdf";
        public static string PageStationery_Pdf2() => ".pdf";
        public static string PageStationery_Tif() => ".tif";
        public static string PageStationery_Tiff() => ".tiff";
        public static string PageTIFFCompress_OptimizedFor() => "PageTIFFCompress_OptimizedFor";
        public static string PreAction_Warning1() => "PreAction_Warning1";
        public const string ID_BREWERSUITEUI_MERGESPLIT_TITLE = nameof(ID_BREWERSUITEUI_MERGESPLIT_TITLE);
        public const string ID_BREWERSUITEUI_MERGESPLIT_SELECT = nameof(ID_BREWERSUITEUI_MERGESPLIT_SELECT);
        public const string ID_BREWERSUITEUI_MERGESPLIT_PROCESSING = nameof(ID_BREWERSUITEUI_MERGESPLIT_PROCESSING);
        public const string ID_BREWERSUITEUI_MERGESPLIT_UNIQUEMERGE = nameof(ID_BREWERSUITEUI_MERGESPLIT_UNIQUEMERGE);
        public const string ID_BREWERSUITEUI_MERGESPLIT_MULTIMERGE = nameof(ID_BREWERSUITEUI_MERGESPLIT_MULTIMERGE);
        public const string ID_BREWERSUITEUI_MERGESPLIT_ONEPAGE = "{0}_{1}";
        public const string ID_BREWERSUITEUI_MERGESPLIT_ISOLATEDMERGE = "{0}_{1}-{2}";
        public const string ID_DIALOG_ORDERWARNING_TITLE = nameof(ID_DIALOG_ORDERWARNING_TITLE);
        public const string ID_DIALOG_ORDERWARNING_SUBTITLE = nameof(ID_DIALOG_ORDERWARNING_SUBTITLE);
        public const string ID_CONFIRM_YES = nameof(ID_CONFIRM_YES);
        public const string ID_CONFIRM_NO = nameof(ID_CONFIRM_NO);
        public const string AllowedMergeSplitDelimiters = ";";
        public const string PROPERTY_MESSAGE_TYPE = "type";
        public const string PROPERTY_MESSAGE_BUTTON = "button";
        public const string PROPERTY_MESSAGE_SOURCEHWND = "sourceHwnd";
        public const string BrewdashDash = " - ";
        public const string BrewerProfileDocompose = "Docompose";
        public const string ConvertInputToItemWithProfileAndWait = "/hwnd {0} /convert \"{1}\" /profile OCR /wait";
        public const string CouldNotOCRTheDocumentBecauseOf = "Could not OCR the document because of: ";
        public const string CouldNotSummarizeTheInputBecauseOf = "Could not summarize the input because of: ";
        public const string CrLf = "\r\n";
        public const string CustomPrompts = "CustomPrompts";
        public const string DataText = "data:text";
        public const string DotHtml = ".html";
        public const string En = "en";
        public const string StartFragmentMarker = "<!--StartFragment-->";
        public const string EndFragmentMarker = "<!--EndFragment-->";
        public const string ExtraLarge = "ExtraLarge";
        public const string FilePathTypeFile = "explorer.exe";
        public const string GetCommandArgs0 = "/select,\"";
        public const string GetCommandArgs1 = "\"";
        public const string GeneratingPdf = "Generating the PDF...";
        public const string LogoSpace = "SummarizeTitle";
        public const string Medium = "Medium";
        public const string SummaryMedium = "3";
        public const string Yes = "Yes";
        public const string No = "No";
        public const string PDF2_0 = "2.0";
        public const string PdfNotDigitallyBorn = "This PDF was scanned";
        public const string PreparingTheSummary = "Preparing the summary...";
        public const string PrivacyPolicyUrl = "https://www.example.com/privacy";
        public const string SameAsInput = "SameAsInput";
        public const string SorryAboutThatPleaseTryAgain = "Sorry about that. Please try again.";
        public const string StartView = "1";
        public const string True = "true";
        public const string StatSeparator = "_";
        public const string SummariesRequested = "SummariesRequested_";
        public const string Summarized = "Summarized_";
        public const string SummarizingTheInput = "Summarizing the input...";
        public const string SummaryCopiedToTheClipboard = "Summary copied to the clipboard";
        public const string SummaryFolderName = "Summary";
        public const string SystemDefault = "System default";
        public const string ThisFileTypeIsnTCurrentlySupported = "This file type isn't currently supported: ";
        public const string ThisLooksLikeAScannedDocument = "This looks like a scanned document. Recognize its text first?";
        public const string VersionInfo040EncodingUTF80StartHTMLEndHTMLStartFragmentEndFragment = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}";
        public const string WeRanIntoAProblemGeneratingTheSummary = "We ran into a problem generating the summary";
        public const string YourBrewerylogTxt = "brewery_{0:yyyyMMdd_HHmmss}.log.txt";
    }
}

namespace BrewerUI.ConcurrentInvoke
{
    internal static class Settings
    {
        /// <summary>
        /// The folder, below the temporary ALVAVEX folder, where the previews of the invokes are
        /// converted.
        /// </summary>
        public static string GetConfigDir() => "_concurrentinvokes";
    }
}
