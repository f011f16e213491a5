/*
 * Names the numeric structure tag kinds used in a tagged Office document export, from paragraphs
 * and tables to links, sheets and slides.
 */
namespace AddinRibbon.Utils
{
   // From Microsoft.Office.Interop.MSO.dll in PIA

   /// <summary>
   /// Constants for the tagged type of the document element.
   /// </summary>
   public enum MSODOCEXSTRUCTTYPE
   {
      /// <summary>
      /// Only Nil has an explicit value, and each later member counts up by one, so Para is 0 and
      /// Figure is 1.
      /// </summary>
      msodocexStructTypeNil = -1,
      msodocexStructTypePara,
      msodocexStructTypeFigure,
      msodocexStructTypeArticle,
      msodocexStructTypeHeading,
      msodocexStructTypeTable,
      msodocexStructTypeTR,
      msodocexStructTypeTD,
      msodocexStructTypeTH,
      msodocexStructTypeList,
      msodocexStructTypeListItem,
      msodocexStructTypeListBody,
      msodocexStructTypeDocument,
      msodocexStructTypePage,
      msodocexStructTypeTOC,
      msodocexStructTypeTOCI,
      msodocexStructTypeExtLink,
      msodocexStructTypeIntLink,
      msodocexStructTypeFootnote,
      msodocexStructTypeEndnote,
      msodocexStructTypeTextbox,
      msodocexStructTypeHeader,
      msodocexStructTypeFooter,
      msodocexStructTypeInlineShape,
      msodocexStructTypeAnnotation,
      msodocexStructTypeSpanBlock,
      msodocexStructTypeLinkObjR,
      msodocexStructTypeArtifact,
      msodocexStructTypeSpan,
      /// <summary>
      /// Workbook is 28, and inserting or reordering any member shifts the value of every member
      /// after it.
      /// </summary>
      msodocexStructTypeWorkbook,
      msodocexStructTypeWorksheet,
      msodocexStructTypeMacrosheet,
      msodocexStructTypeChartsheet,
      msodocexStructTypeDialogsheet,
      msodocexStructTypeSlide,
      msodocexStructTypeChart,
      msodocexStructTypeDiagram,
      /// <summary>
      /// Max is 36, one past Diagram at 35, and marks the end of the range.
      /// </summary>
      msodocexStructTypeMax
   }
}
