/*
 * Represents one colour-contrast finding read from JSON. A finding holds its colours, the Contrast
 * and ContrastWCAG values, font size and weight, page, bounding box and the word involved.
 * Parse(string) parses the text and passes the root array to a lazy iterator, which reads each
 * object field by field. Any field that is missing or has the wrong JSON type keeps its default.
 * IsClose matches a point against the box centre, and ToString gives either the word alone or a
 * localized line that includes the page.
 */
using ma;
using SimpleJSON;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows;

namespace SydeRel.UA.WCAG
{
    public class ColorContrastViolation
    {
        public Color Background { get; set; }
        public Color Foreground { get; set; }
        public double Contrast { get; set; }
        public double ContrastWCAG { get; set; }

        public double FontSize { get; set; }
        public bool IsBold { get; set; }

        public int Page { get; set; }
        public System.Drawing.Rectangle BoundingBox { get; set; }
        public string Word { get; set; }

        /// <summary>
        /// Uses integer division on the rectangle's width and height, so a box at (10, 20) sized 5
        /// by 7 has its centre at (12, 23).
        /// </summary>
        public System.Windows.Point BoundingBoxCenter => new System.Windows.Point(this.BoundingBox.X + this.BoundingBox.Width / 2, this.BoundingBox.Y + this.BoundingBox.Height / 2);

        public string LocalizedPageText { get; set; }

        /// <summary>
        /// Compares straight-line distance, with the threshold inclusive. With the default of 5, a
        /// point 3 across and 4 down from the centre (distance 5) counts as close.
        /// </summary>
        public bool IsClose(System.Windows.Point Shot, int Threshold = 5)
        {
            return (BoundingBoxCenter - Shot).Length <= Threshold;
        }

        /// <summary>
        /// A null object gives null. Otherwise each field is set only when its key holds the
        /// expected JSON type, so an empty object yields a violation with zero numbers, false
        /// IsBold, a null Word and empty colours.
        /// </summary>
        public static ColorContrastViolation Parse(JSONObject Object)
        {
            if (Object == null)
                return null;

            ColorContrastViolation Violation = new ColorContrastViolation();

            if (Object[Constant_Strings.BACKGROUND]!=null && Object[Constant_Strings.BACKGROUND].IsString)
            {
                Violation.Background = ColorTranslator.FromHtml(Object[Constant_Strings.BACKGROUND].Value);
            }
            if (Object[Constant_Strings.FOREGROUND] != null && Object[Constant_Strings.FOREGROUND].IsString)
            {
                Violation.Foreground = ColorTranslator.FromHtml(Object[Constant_Strings.FOREGROUND].Value);
            }
            if (Object[Constant_Strings.CONTRAST] != null && Object[Constant_Strings.CONTRAST].IsNumber)
            {
                Violation.Contrast = Object[Constant_Strings.CONTRAST].AsDouble;
            }
            if (Object[Constant_Strings.CONTRAST_WCAG] != null && Object[Constant_Strings.CONTRAST_WCAG].IsNumber)
            {
                Violation.ContrastWCAG = Object[Constant_Strings.CONTRAST_WCAG].AsDouble;
            }
            if (Object[Constant_Strings.FONT_SIZE] != null && Object[Constant_Strings.FONT_SIZE].IsNumber)
            {
                Violation.FontSize = Object[Constant_Strings.FONT_SIZE].AsDouble;
            }
            if (Object[Constant_Strings.IS_BOLD] != null && Object[Constant_Strings.IS_BOLD].IsBoolean)
            {
                Violation.IsBold = Object[Constant_Strings.IS_BOLD].AsBool;
            }
            if (Object[Constant_Strings.PAGE] != null && Object[Constant_Strings.PAGE].IsNumber)
            {
                Violation.Page = Object[Constant_Strings.PAGE].AsInt;
            }
            if (Object[Constant_Strings.BOUNDING_BOX] != null && Object[Constant_Strings.BOUNDING_BOX].IsArray)
            {
                Violation.BoundingBox = GetRect(Object[Constant_Strings.BOUNDING_BOX].AsArray);
            }
            if (Object[Constant_Strings.WORD] != null && Object[Constant_Strings.WORD].IsString)
            {
                Violation.Word = Object[Constant_Strings.WORD].Value;
            }
            return Violation;
        }

        /// <summary>
        /// Accepts exactly four numeric entries, read in order as X, Y, width and height through
        /// AsInt. Any other count, or any non-numeric entry, gives Rectangle.Empty.
        /// </summary>
        private static Rectangle GetRect(JSONArray Array)
        {
            if (Array.Count != 4)
            {
                return Rectangle.Empty;
            }
            foreach (JSONNode Node in Array)
            {
                if (!Node.IsNumber)
                {
                    return Rectangle.Empty;
                }
            }
            return new Rectangle(Array[0].AsInt, Array[1].AsInt, Array[2].AsInt, Array[3].AsInt);
        }

        /// <summary>
        /// Blank text, or JSON whose root is not an array, gives null rather than an empty
        /// sequence, so callers have to check for null before enumerating.
        /// </summary>
        public static IEnumerable<ColorContrastViolation> Parse(string Array)
        {
            if (string.IsNullOrWhiteSpace(Array))
            {
                return null;
            }

            JSONNode Root = JSONNode.Parse(Array);

            if (Root == null || !Root.IsArray)
                return null;

            return Parse(Root.AsArray);
        }

        /// <summary>
        /// This is lazy: objects are parsed only as the result is enumerated, and enumerating the
        /// result twice parses every object again.
        /// </summary>
        private static IEnumerable<ColorContrastViolation> Parse(JSONArray Array)
        {
            foreach(JSONObject Object in Array)
            {
                yield return Parse(Object);
            }
        }

        /// <summary>
        /// Without LocalizedPageText only the word is returned, which may be null. With it, the
        /// format string receives the word, the localized page text and the page number as
        /// arguments 0, 1 and 2.
        /// </summary>
        public override string ToString()
        {
            if (LocalizedPageText == null)
            {
                return Word;
            }
            return string.Format(Constant_Strings.STR_COLOR_CONTRAST_VIOALTION, Word, LocalizedPageText, Page);
        }
    }
}
