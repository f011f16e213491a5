/*
 * A plain record pairing a footnote reference with its note: the page and point of each, plus a
 * Type stored in Kind.
 */
using System;
using System.Windows;

namespace SydeRel.UA.Objects
{
    public class FootnoteAddinRecord
    {
        public int ReferencePage { get; set; }
        public int FootnotePage { get; set; }
        public Point Reference { get; set; }
        public Point Footnote { get; set; }
        public Type Kind { get; set; }
    }
}
