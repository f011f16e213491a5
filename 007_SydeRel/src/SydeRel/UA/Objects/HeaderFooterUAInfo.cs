/*
 * Holds the records that make up one header or footer together with its kind and page, and
 * computes the box that encloses all of them.
 */
using System.Collections.Generic;
using System.Windows;
using System.Linq;
using AddinRibbon.Utils;

namespace SydeRel.UA.Objects
{
    public class HeaderFooterUAInfo
    {
        public MSODOCEXSTRUCTTYPE Kind { get; set; }

        public List<EMFRecordMetadata> HeaderFooterBody { get; set; }

        public int Page { get; set; }

        /// <summary>
        /// The first record's rectangle seeds the bounds and later ones are unioned in. With no
        /// records the result is Rect.Empty, and a null HeaderFooterBody throws when enumerated.
        /// </summary>
        public Rect GetHeaderFooterBodyRect()
        {
            Rect Bounds = Rect.Empty;
            foreach (EMFRecordMetadata Entry in this.HeaderFooterBody)
            {
                if (Bounds.IsEmpty)
                {
                    Bounds = Entry.Rectangle;
                }
                else
                {
                    Bounds.Union(Entry.Rectangle);
                }
            }
            return Bounds;
        }
    }
}
