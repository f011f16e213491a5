/*
 * Describes one drawing in a Word document by its index, whether it is inline, and where its
 * caption sits. Through Word interop it checks whether an inline picture and its caption end on
 * the same page. InSamePage finds the inline shape by index, reads the page of its range, and has
 * CaptionPage walk paragraph by paragraph to the caption's SEQ field. It walks backward for a
 * caption above and forward otherwise, then reads that field's page. GetCaptionInfo packs the
 * caption position and the same-page result into JSON.
 */
using ma;
using AddinRibbon.Utils;
using SimpleJSON;
using System;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.UA.Objects
{
    public class WordDrawing
    {
        public enum CaptionInfo
        {
            None,
            Above,
            Below
        }

        public int Index { get; private set; }
        public bool Inlined { get; private set; }

        public CaptionInfo Caption { get; private set; }

        /// <summary>
        /// Move steps one paragraph away from the range. Blank paragraphs are skipped, but a blank
        /// one that already holds a SEQ field ends the search with null. The walk also stops when
        /// Move returns null. Null from this method means no usable caption page was found.
        /// </summary>
        private int? CaptionPage(Word.Range Range, Func<Word.Range, Word.Range> Move)
        {
            Word.Range Caption = Move(Range);

            while (Caption != null)
            {
                if(!string.IsNullOrWhiteSpace(Caption.Text))
                {
                    break;
                }
                foreach (Word.Field Field in Caption.Fields)
                {
                    if (Field.Type.Equals(Word.WdFieldType.wdFieldSequence))
                        return null;
                }
                Caption = Move(Caption);
            }
            
            if(Caption != null)
            {
                int CaptionLength = Caption.Fields.Count;
                if (CaptionLength < 1)
                {
                    return null;
                }
                // Fields are 1-based. A caption below the drawing uses its first field and a
                // caption above uses its last; for example, with three fields, below uses field 1
                // and above uses field 3. If that field is not SEQ, or it has no result range, the
                // method returns null.
                int FieldIndex = this.Caption == WordDrawing.CaptionInfo.Below ? 1 : CaptionLength;
                Word.Field SequenceField = Caption.Fields[FieldIndex];

                if (SequenceField.Type != Word.WdFieldType.wdFieldSequence)
                {
                    return null;
                }
                Word.Range Result = SequenceField.Result;
                if (Result == null)
                {
                    return null;
                }

                // The page is read at the active end of the field's result, in the same way the
                // drawing's own page is read.
                return (int)Result.Information[Word.WdInformation.wdActiveEndPageNumber];
            }
            return null;
        }

        /// <summary>
        /// Anything that cannot be checked counts as the same page. This covers non-inline
        /// drawings, drawings without a caption, an Index beyond the document's inline shape count,
        /// a caption page that cannot be found, and interop errors, which are logged first.
        /// </summary>
        public bool InSamePage(Word.Document Document)
        {
            if (!this.Inlined)
            {
                return true;
            }

            if (this.Caption == CaptionInfo.None)
            {
                return true;
            }

            try
            {
                Word.InlineShapes Shapes = Document.InlineShapes;

                // Index is used as a 1-based position in Document.InlineShapes, so it has to
                // follow the order of inline shapes in the document.
                if (this.Index <= Shapes.Count)
                {
                    Word.Range Anchor = Shapes[this.Index].Range;
                    int PageNumber = (int)Anchor.Information[Word.WdInformation.wdActiveEndPageNumber];
                    if (this.Caption == WordDrawing.CaptionInfo.Above)
                    {
                        int? CaptionPage = this.CaptionPage(Anchor, R =>
                        {
                            // Previous and Next take their arguments by ref as objects;
                            // Type.Missing leaves the count at its default of one paragraph.
                            object Unit = Word.WdUnits.wdParagraph;
                            object Count = Type.Missing;
                            return R.Previous(ref Unit, ref Count);
                        });
                        if (CaptionPage.HasValue)
                        {
                            return CaptionPage == PageNumber;
                        }
                    }
                    else
                    {
                        int? CaptionPage = this.CaptionPage(Anchor, R =>
                        {
                            object Unit = Word.WdUnits.wdParagraph;
                            object Count = Type.Missing;
                            return R.Next(ref Unit, ref Count);
                        });
                        if (CaptionPage.HasValue)
                        {
                            return CaptionPage == PageNumber;
                        }
                    }
                }
            }
            catch (Exception exError)
            {
                QuickLogger.LogError(ma.Constant_Strings.ERROR_INLINED_SHAPES + exError.Message);
            }
            return true;
        }

        /// <summary>
        /// Returns an empty object when there is no caption. Otherwise the position name (Above or
        /// Below) is always added, and the same-page flag is added only when it is false.
        /// </summary>
        public JSONObject GetCaptionInfo(Word.Document Document)
        {
            if (this.Caption != CaptionInfo.None)
            {
                JSONObject Info = new JSONObject();
                Info.Add(Constant_Strings.RELATIVE_POS, this.Caption.ToString());
                if (!this.InSamePage(Document))
                {
                    Info.Add(Constant_Strings.CAPTION_SAME_PAGE, false);
                }
                return Info;
            }
            return new JSONObject();
        }

        public WordDrawing(int Index, bool Inlined, CaptionInfo Caption)
        {
            this.Index = Index;
            this.Inlined = Inlined;
            this.Caption = Caption;
        }
    }
}
