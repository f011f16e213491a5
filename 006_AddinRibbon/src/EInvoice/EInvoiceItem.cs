/*
 * Describes one invoice field to fill in: its display name, tip, colour, type, path and default.
 * It also tracks whether the field is completed and holds a callback that reports pending changes,
 * which returns false unless replaced.
 */
using System;
using System.Drawing;

namespace AddinRibbon.EInvoice
{
    using
        global::System;
    using
        global::System.Drawing;

    public class EInvoiceItem
    {
        string name;
        string tip;
        Color color;
        EInvoiceItemType type;
        string path;
        string defaultName;
        bool completed = false;
        Func<bool> hasChanges = () => false;

        public EInvoiceItem(string Name, string Tip, Color Color, EInvoiceItemType Type, string Path, string Default)
        {
            name = Name;
            tip = Tip;
            color = Color;
            type = Type;
            path = Path;
            defaultName = Default;
        }

        public string Name => name;
        public string Tip => tip;
        public Color Color => color;
        /// <summary>
        /// BGR24 puts blue in the high byte and red in the low byte. For red 0x12, green 0x34 and
        /// blue 0x56 it gives 0x563412, while RGB24 gives 0x123456.
        /// </summary>
        public int BGR24 => color.B << 16 | color.G << 8 | color.R;
        public int RGB24 => color.R << 16 | color.G << 8 | color.B;
        public EInvoiceItemType Type => type;
        public string Path => path;
        public string Default => defaultName;
        public bool Completed { get => completed; set => completed = value; }
        public Func<bool> HasChanges { get => hasChanges; set => hasChanges = value; }
    }
}
