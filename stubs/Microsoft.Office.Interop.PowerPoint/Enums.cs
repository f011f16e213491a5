// Stand-in for the PowerPoint interop enumerations that the add-in reads or passes (member names
// as the callers use them; the values are this stand-in's own).
namespace Microsoft.Office.Interop.PowerPoint
{
	public enum PpSaveAsFileType { ppSaveAsPresentation = 1, ppSaveAsPDF = 32, ppSaveAsOpenXMLPresentation = 24, ppSaveAsStrictOpenXMLPresentation = 38, ppSaveAsDefault = 11 }

	public enum PpFixedFormatType { ppFixedFormatTypeXPS = 1, ppFixedFormatTypePDF = 2 }

	public enum PpFixedFormatIntent { ppFixedFormatIntentScreen = 1, ppFixedFormatIntentPrint = 2 }

	public enum PpPrintHandoutOrder { ppPrintHandoutVerticalFirst = 1, ppPrintHandoutHorizontalFirst = 2 }

	public enum PpPrintOutputType { ppPrintOutputSlides = 1, ppPrintOutputNotesPages = 5, ppPrintOutputOutline = 6 }

	public enum PpPrintRangeType { ppPrintAll = 1, ppPrintSelection = 2, ppPrintCurrent = 3, ppPrintSlideRange = 4, ppPrintNamedSlideShow = 5 }

	public enum PpMediaType { ppMediaTypeMixed = -2, ppMediaTypeOther = 1, ppMediaTypeSound = 2, ppMediaTypeMovie = 3 }

	public enum PpWindowState { ppWindowNormal = 1, ppWindowMinimized = 2, ppWindowMaximized = 3 }

	/// <summary>The slide transition kinds; a .pptx transition element maps to one of them.</summary>
	public enum PpEntryEffect
	{
		ppEffectMixed = -2, ppEffectNone = 0, ppEffectCut, ppEffectRandom, ppEffectDissolve, ppEffectFadeSmoothly,
		ppEffectCoverDown, ppEffectCoverLeft, ppEffectCoverRight, ppEffectCoverUp,
		ppEffectUncoverDown, ppEffectUncoverLeft, ppEffectUncoverRight, ppEffectUncoverUp,
		ppEffectBlindsHorizontal, ppEffectBlindsVertical,
		ppEffectSplitHorizontalIn, ppEffectSplitHorizontalOut, ppEffectSplitVerticalIn, ppEffectSplitVerticalOut,
		ppEffectBoxIn, ppEffectBoxOut,
		ppEffectPanDown, ppEffectPanLeft, ppEffectPanRight, ppEffectPanUp,
		ppEffectWipeDown, ppEffectWipeLeft, ppEffectWipeRight, ppEffectWipeUp,
		ppEffectFlyFromLeft, ppEffectFlyFromTop, ppEffectFlyThroughIn, ppEffectFlyThroughOut,
		ppEffectGlitterDiamondDown, ppEffectGlitterDiamondRight, ppEffectGlitterHexagonDown, ppEffectGlitterHexagonRight
	}
}
