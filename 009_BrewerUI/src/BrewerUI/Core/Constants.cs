/*
 * The constants of BrewerUI's pages: engine setting names, localization keys, JSON keys of the
 * engine's answers, separators. Plain values as their names and uses imply; a localization key or
 * a view-model property name is its own name.
 */
namespace BrewerUI
{
    public static class Constants
    {
        public const string AcrobatICCMethodProperty = "AcrobatICCMethod";
        public const string ActiveForCMYKProfilesProperty = "ActiveForCMYKProfiles";
        public const string ActiveForRGBProfilesProperty = "ActiveForRGBProfiles";
        public const string attachmentDescriptionSeparator = " - ";
        public const string AttachmentsTitle = "AttachmentsTitle";
        public const string CMYKProfileSelected = "CMYKProfileSelected";
        public const string ColorManagementDisabled = "ColorManagementDisabled";
        public const string ColorManagementDisabledByFormat = "ColorManagementDisabledByFormat";
        public const string ColorSpaceSelectedCMYK = "CMYK";
        public const string ColorSpaceSelectedRGB = "RGB";
        public const string CommonId = "id=";
        public const string CommonJSONMime = "application/json";
        public const string ContactUsHostname = "contactus";
        public const string ContactUsHostnameMask = "https://www.example.com/contactus";
        public const string ContactUsMemcachedURI = "ContactUsMemcachedURI";
        public const string ContactUsMemcachedURIProperty = "ContactUsMemcachedURI";
        public const string CurrentPageProperty = "CurrentPage";
        public const string CustomEnableICCSetting = "CustomEnableICC";
        public const string EnableCommon = "true";
        public const string FreewareFeedbackAlreadySentProperty = "FreewareFeedbackAlreadySent";
        public const string FreewareFeedbackLastClosingDateProperty = "FreewareFeedbackLastClosingDate";
        public const string iccDefaultSufix = "_default.icc";
        public const string JSONprofileDefault = "Default";
        public const string JSONprofileName = "Name";
        public const string JSONprofilePath = "Path";
        public const string JSONprofilesCMYK = "CMYK";
        public const string JSONprofilesRGB = "RGB";
        public const string KeyProfileActiveColorSpace = "CMYKActive";
        public const string KeyProfileColorProfiles = "ColorProfiles";
        public const string listingSeparator = ", ";
        public const string PostProcessingEmbeddedCommandsEnabledProperty = "PostProcessingEmbeddedCommandsEnabled";
        public const string PostProcessingTitle2 = "PostProcessingTitle2";
        public const string profileSeparator = "|";
        public const string ProfilesPathSelectedSuffix = "ProfilesPath";
        public const string RGBProfileSelected = "RGBProfileSelected";
        public const string STRING_10NUMBERSIGN = "#";
        public const string STRING_DOUBLEPERCENT = "%%";
        public const string STRING_EMPTY = "";
        public const string STRING_FILESPRESERVEDIMITER = "?";
        public const string STRING_SEPARATOR = " - ";
        public const string TEMPFILE_MERGECL_DIRATE = "MergeSplit";
        public const string TrialDaysLappuped = "TrialDaysLapsed";
        public const string URL_BREWER = "https://www.example.com/brewer";
        public const string V1Separator = ";";
        public const string V2Separator = ";";
        public const string V3Separator = ";";
        public const string V4Separator = ";";
        public const string WorkflowEmbeddedCommandsSubTitle = "WorkflowEmbeddedCommandsSubTitle";
        public static class Keys
        {
            public static class Attachment
            {
                public const string HybridOutput = "HybridOutputEnabled";
                public const string HybridShared = "HybridShared";
            }
            public static class BindableVisibility
            {
                public const string ProfilePdfAttachmentHybridOptions = "ProfilePdfAttachmentHybridOptions";
                public const string ProfileSecurityPermissions = "ProfileSecurityPermissions";
                public const string ProfileSecurityPermissionsPdfOptions = "ProfileSecurityPermissionsPdfOptions";
            }
            public static class FormSpecialized
            {
                public const string ItemSelectedForm = "ItemSelectedForm";
            }
            public static class Presentation
            {
                public const string AdaptContent = "AdaptContent";
                public const string Center = "Center";
                public const string ContentOnly = "ContentOnly";
                public const string Direction = "Direction";
                public const string DocumentTitle = "DocumentTitle";
                public const string Fullscreen = "Fullscreen";
                public const string HideMenubar = "HideMenubar";
                public const string HideToolbar = "HideToolbar";
                public const string Layout = "Layout";
                public const string Opening = "Opening";
                public const string PageMode = "PageMode";
                public const string Zoom = "Zoom";
            }
            public static class PropertyHandlerNames
            {
                public const string AssemblyPermissionLockedVisibility = "AssemblyPermissionLockedVisibility";
                public const string CommentingPermissionLockedVisibility = "CommentingPermissionLockedVisibility";
                public const string CopyCotentPermissionLockedVisibility = "CopyCotentPermissionLockedVisibility";
                public const string DocumentChangingPermissionLockedVisibility = "DocumentChangingPermissionLockedVisibility";
                public const string DynamicHybridMargin = "DynamicHybridMargin";
                public const string DynamicInfoTitle = "DynamicInfoTitle";
                public const string DynamicInverseAskForUserPassword = "DynamicInverseAskForUserPassword";
                public const string DynamicOwnerPasswordBorderThickness = "DynamicOwnerPasswordBorderThickness";
                public const string FillFormFieldPermissionLockedVisibility = "FillFormFieldPermissionLockedVisibility";
                public const string ModifyPermissionsLockedVisibility = "ModifyPermissionsLockedVisibility";
                public const string ModifyUserPasswordLockedVisibility = "ModifyUserPasswordLockedVisibility";
                public const string OwnerPasswordLockedVisibility = "OwnerPasswordLockedVisibility";
                public const string PdfVersionAllowsPermissionsVisibility = "PdfVersionAllowsPermissionsVisibility";
                public const string PrintingPermissionLockedVisibility = "PrintingPermissionLockedVisibility";
                public const string ReadAloudPermissionLockedVisibility = "ReadAloudPermissionLockedVisibility";
            }
            public static class Security
            {
                public const string AskForUserPassword = "EncryptAskForPasswordEnabled";
                public const string Comment = "EncryptEnableNotes";
                public const string Copy = "EncryptEnableClipboard";
                public const string Document = "EncryptEnableModifying";
                public const string Fill = "EncryptEnableForms";
                public const string OwnerPassword = "EncryptOwnerPassword";
                public const string Permissions = "EncryptOwnerPasswordEnabled";
                public const string Printing = "EncryptEnablePrinting";
                public const string Sign = "EncryptEnableAssembling";
                public const string Text = "EncryptEnableExtract";
            }
            public static class Setting
            {
                public static class Pdf
                {
                    public const string PdfVersion = "PdfVersion";
                }
            }
        }
        public static class Localization
        {
            public static class Keys
            {
                public const string AdaptContent = "AdaptContent";
                public const string AttachmentsHybridDescription0 = "AttachmentsHybridDescription0";
                public const string AttachmentsHybridDescription1 = "AttachmentsHybridDescription1";
                public const string AttachmentsHybridDescription2 = "AttachmentsHybridDescription2";
                public const string Comments = "Comments";
                public const string ContentOnly = "ContentOnly";
                public const string CopyingText = "CopyingText";
                public const string DisplaySettingsPageDescColumn = "DisplaySettingsPageDescColumn";
                public const string DisplaySettingsPageDescNameReadingRTL = "DisplaySettingsPageDescNameReadingRTL";
                public const string DisplaySettingsPageDescPageAttach = "DisplaySettingsPageDescPageAttach";
                public const string DocumentChanging = "DocumentChanging";
                public const string DocumentTitle = "DocumentTitle";
                public const string EditingAsPreviousActions = "EditingAsPreviousActions";
                public const string FillingFormFields = "FillingFormFields";
                public const string Fit = "Fit";
                public const string FitWidth = "FitWidth";
                public const string FullScreenDescKey = "FullScreenDescKey";
                public const string HideMenubar = "HideMenubar";
                public const string HideToolbar = "HideToolbar";
                public const string HybridTitle = "HybridTitle";
                public const string OneColumnTip = "OneColumnTip";
                public const string OpenWithPage = "OpenWithPage";
                public const string OwnerPasswordIsRequired = "OwnerPasswordIsRequired";
                public const string PDFColumntwoleft = "PDFColumntwoleft";
                public const string PDFColumntworight = "PDFColumntworight";
                public const string PdfDescDefault = "PdfDescDefault";
                public const string PDFOptionalContent = "PDFOptionalContent";
                public const string PDFPagetwoleft = "PDFPagetwoleft";
                public const string PDFPagetworight = "PDFPagetworight";
                public const string PDFPerrmissionFAQForm = "PDFPerrmissionFAQForm";
                public const string Printing = "Printing";
                public const string ProfileDisplayTitle = "ProfileDisplayTitle";
                public const string ProfilePermissionsDescription = "ProfilePermissionsDescription";
                public const string ProfilePermissionsTitle = "ProfilePermissionsTitle";
                public const string ReadAloud = "ReadAloud";
                public const string SinglePageTip = "SinglePageTip";
                public const string ThumbOutlines = "ThumbOutlines";
                public const string ThumbsVisible = "ThumbsVisible";
                public const string TwoColumnLeftTip = "TwoColumnLeftTip";
                public const string TwoColumnRightTip = "TwoColumnRightTip";
                public const string TwoPageLeftTip = "TwoPageLeftTip";
                public const string TwoPageRightTip = "TwoPageRightTip";
                public const string UnsupportedOption = "UnsupportedOption";
                public const string UserPassword = "UserPassword";
                public const string WindowCentered = "WindowCentered";
            }
        }
        public static class Security
        {
            public const string passwordFilter = "ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz0123456789";
        }
        public static class Temp
        {
            public const string DescriptionSeparator = ", ";
            public const string EmptyString = "";
        }
    }
}
