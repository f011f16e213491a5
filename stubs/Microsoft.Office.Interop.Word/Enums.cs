// Stand-in for the Word interop enums (Microsoft.Office.Interop.Word): the members the Word add-in
// names, with Word's numeric values.
namespace Microsoft.Office.Interop.Word
{
	public enum WdInformation
	{
		wdActiveEndAdjustedPageNumber = 1, wdActiveEndSectionNumber = 2, wdActiveEndPageNumber = 3,
		wdNumberOfPagesInDocument = 4, wdHorizontalPositionRelativeToPage = 5, wdVerticalPositionRelativeToPage = 6,
		wdFirstCharacterColumnNumber = 9, wdFirstCharacterLineNumber = 10, wdWithInTable = 12,
	}
	public enum WdGoToItem { wdGoToPage = 1, wdGoToSection = 0, wdGoToLine = 3, wdGoToTable = 2, wdGoToHeading = 11 }
	public enum WdGoToDirection { wdGoToFirst = 1, wdGoToLast = -1, wdGoToNext = 2, wdGoToPrevious = 3, wdGoToAbsolute = 1, wdGoToRelative = 2 }
	public enum WdFieldType { wdFieldEmpty = -1, wdFieldSequence = 12, wdFieldHyperlink = 88, wdFieldFormTextInput = 70, wdFieldFormCheckBox = 71, wdFieldFormDropDown = 83, wdFieldPage = 33 }
	public enum WdEndnoteLocation { wdEndOfSection = 0, wdEndOfDocument = 1 }
	public enum WdUnits { wdCharacter = 1, wdWord = 2, wdSentence = 3, wdParagraph = 4, wdLine = 5, wdStory = 6 }
	public enum WdRelativeHorizontalPosition { wdRelativeHorizontalPositionMargin = 0, wdRelativeHorizontalPositionPage = 1, wdRelativeHorizontalPositionColumn = 2, wdRelativeHorizontalPositionCharacter = 3 }
	public enum WdRelativeVerticalPosition { wdRelativeVerticalPositionMargin = 0, wdRelativeVerticalPositionPage = 1, wdRelativeVerticalPositionParagraph = 2, wdRelativeVerticalPositionLine = 3 }
	public enum WdOutlineLevel
	{
		wdOutlineLevel1 = 1, wdOutlineLevel2 = 2, wdOutlineLevel3 = 3, wdOutlineLevel4 = 4, wdOutlineLevel5 = 5,
		wdOutlineLevel6 = 6, wdOutlineLevel7 = 7, wdOutlineLevel8 = 8, wdOutlineLevel9 = 9, wdOutlineLevelBodyText = 10
	}
	public enum WdContentControlType
	{
		wdContentControlRichText = 0, wdContentControlText = 1, wdContentControlPicture = 2, wdContentControlComboBox = 3,
		wdContentControlDropdownList = 4, wdContentControlBuildingBlockGallery = 5, wdContentControlDate = 6,
		wdContentControlGroup = 7, wdContentControlCheckBox = 8
	}
	public enum WdExportCreateBookmarks { wdExportCreateNoBookmarks = 0, wdExportCreateHeadingBookmarks = 1, wdExportCreateWordBookmarks = 2 }
	public enum WdParagraphAlignment { wdAlignParagraphLeft = 0, wdAlignParagraphCenter = 1, wdAlignParagraphRight = 2, wdAlignParagraphJustify = 3 }
	public enum WdLanguageID
	{
		wdLanguageNone = 0, wdArabic = 1025, wdCzech = 1029, wdDanish = 1030, wdGerman = 1031, wdGreek = 1032,
		wdEnglishUS = 1033, wdFinnish = 1035, wdFrench = 1036, wdHungarian = 1038, wdItalian = 1040,
		wdJapanese = 1041, wdKorean = 1042, wdDutch = 1043, wdNorwegianBokmol = 1044, wdPolish = 1045,
		wdBrazilianPortuguese = 1046, wdRussian = 1049, wdSwedish = 1053, wdTurkish = 1055, wdEnglishUK = 2057,
		wdSwissGerman = 2055, wdPortuguese = 2070, wdAustrianGerman = 3079, wdSpanish = 3082,
	}
	public enum WdFindWrap { wdFindStop = 0, wdFindContinue = 1, wdFindAsk = 2 }
	public enum WdBaselineAlignment { wdBaselineAlignTop = 0, wdBaselineAlignCenter = 1, wdBaselineAlignBaseline = 2, wdBaselineAlignFarEast50 = 3, wdBaselineAlignAuto = 4 }
	public enum WdExportRange { wdExportAllDocument = 0, wdExportSelection = 1, wdExportCurrentPage = 2, wdExportFromTo = 3 }
	public enum WdInlineShapeType
	{
		wdInlineShapeEmbeddedOLEObject = 1, wdInlineShapeLinkedOLEObject = 2, wdInlineShapePicture = 3,
		wdInlineShapeLinkedPicture = 4, wdInlineShapeOLEControlObject = 5, wdInlineShapeHorizontalLine = 6,
		wdInlineShapePictureHorizontalLine = 7, wdInlineShapeLinkedPictureHorizontalLine = 8,
		wdInlineShapePictureBullet = 9, wdInlineShapeScriptAnchor = 10, wdInlineShapeOWSAnchor = 11,
		wdInlineShapeChart = 12, wdInlineShapeDiagram = 13, wdInlineShapeLockedCanvas = 14, wdInlineShapeSmartArt = 15
	}
	public enum WdExportOptimizeFor { wdExportOptimizeForPrint = 0, wdExportOptimizeForOnScreen = 1 }
	public enum WdExportFormat { wdExportFormatPDF = 17, wdExportFormatXPS = 18 }
	public enum WdExportItem { wdExportDocumentContent = 0, wdExportDocumentWithMarkup = 7 }
	public enum WdColor { wdColorAutomatic = -16777216, wdColorBlack = 0, wdColorWhite = 16777215, wdUndefined = 9999999 }
	public enum WdBuiltInProperty { wdPropertyTitle = 1, wdPropertySubject = 2, wdPropertyAuthor = 3, wdPropertyKeywords = 4 }
	public enum WdWrapType { wdWrapSquare = 0, wdWrapTight = 1, wdWrapThrough = 2, wdWrapNone = 3, wdWrapTopBottom = 4, wdWrapBehind = 5, wdWrapFront = 3, wdWrapInline = 7 }
	public enum WdWindowState { wdWindowStateNormal = 0, wdWindowStateMaximize = 1, wdWindowStateMinimize = 2 }
	public enum WdSaveFormat { wdFormatDocument = 0, wdFormatRTF = 6, wdFormatXMLDocument = 12, wdFormatDocumentDefault = 16, wdFormatPDF = 17 }
	public enum WdMailMergeState { wdNormalDocument = 0, wdMainDocumentOnly = 1, wdMainAndDataSource = 2, wdMainAndHeader = 3, wdMainAndSourceAndHeader = 4, wdDataSource = 5 }
	public enum WdViewType { wdNormalView = 1, wdOutlineView = 2, wdPrintView = 3, wdPrintPreview = 4, wdMasterView = 5, wdWebView = 6, wdReadingView = 7 }
	public enum WdMailMergeActiveRecord { wdNoActiveRecord = -1, wdNextRecord = -2, wdPreviousRecord = -3, wdFirstRecord = -4, wdLastRecord = -5 }
	public enum WdSelectionType { wdNoSelection = 0, wdSelectionIP = 1, wdSelectionNormal = 2, wdSelectionFrame = 3, wdSelectionColumn = 4, wdSelectionRow = 5, wdSelectionBlock = 6, wdSelectionInlineShape = 7, wdSelectionShape = 8 }
	public enum WdProtectionType { wdNoProtection = -1, wdAllowOnlyRevisions = 0, wdAllowOnlyComments = 1, wdAllowOnlyFormFields = 2, wdAllowOnlyReading = 3 }
	public enum WdSaveOptions { wdDoNotSaveChanges = 0, wdSaveChanges = -1, wdPromptToSaveChanges = -2 }
}
