/*
 * A plain holder for one search hit: start and end positions, a point, the first, last and source
 * Word ranges, and an optional page that stays null unless set.
 */
using ma;
using AddinRibbon.Utils;
using System;
using System.Windows;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.UA.WCAG
{
    public class FindMatch
    {
        public int RangeStart;
        public int RangeEnd;
        public Point Position;
        public Word.Range FirstRange;
        public Word.Range LastRange;
        public Word.Range Source;

        public int? TargetPageAlternative;
    }
}
