/*
 * Holds the structure data for one footnote: its kind, the records for the reference mark and the
 * note label, and the records that make up the note body. GetFootnoteBodyRect merges the body
 * records into one bounding box.
 */
using ma;
using AddinRibbon.Utils;
using SimpleJSON;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace SydeRel.UA.Objects
{
    public class FootnoteUAInfo
    {
        public MSODOCEXSTRUCTTYPE Kind { get; set; }

        public EMFRecordMetadata ReferenceLabel { get; set; }
        public EMFRecordMetadata NoteLabel { get; set; }

        public IEnumerable<EMFRecordMetadata> NoteBody { get; set; }

        /// <summary>
        /// The first entry's rectangle seeds the bounds and each later one is unioned in. The
        /// result is Rect.Empty when NoteBody has no entries; a null NoteBody throws as soon as it
        /// is enumerated.
        /// </summary>
        public Rect GetFootnoteBodyRect()
        {
            Rect Bounds = Rect.Empty;
            foreach(EMFRecordMetadata Entry in this.NoteBody)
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
