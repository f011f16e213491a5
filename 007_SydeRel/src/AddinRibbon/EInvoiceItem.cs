/*
 * Holds one wizard data item: its display name, tip, colour, type, path and default value. It also
 * has a mutable completion flag and a HasChanges delegate that callers can replace.
 */
using System;
using System.Drawing;

namespace AddinRibbon {
    public class EInvoiceItem {
        /// <summary>
        /// Delegate called for mandatory items when trying to move further in the wizard
        /// </summary>
        public Func<bool> HasChanges { get; set; } = () => false;

        /// <summary>
        /// Initializes a new instance of the EInvoiceItem class.
        /// </summary>
        public EInvoiceItem(string Name, string Tip, System.Drawing.Color Color, EInvoiceItemType Type, string Path, string Default) {
            this.Name = Name;
            this.Tip = Tip;
            this.Color = Color;
            this.Type = Type;
            this.Path = Path;
            this.Default = Default;
        }

        public string Name { get; }
        public string Tip { get; }
        /// <summary>
        /// BGR24 packs this colour with blue in the high byte. For example, R 0x12, G 0x34 and B
        /// 0x56 give 0x563412.
        /// </summary>
        public System.Drawing.Color Color { get; }
        /// <summary>
        /// B << 16 | G << 8 | R
        /// </summary>
	    public int BGR24 { get => (Color.B << 16) | (Color.G << 8) | (Color.R); }
	    public EInvoiceItemType Type { get; }
        public string Path { get; }
        /// <summary>
        /// Default setting when using the default button
        /// Can be := "" to indicate that the EInvoiceItem should not be set at all for default settings
        /// Example: Path := "Leistungsmenge", Default := ""
        /// </summary>
        public string Default { get; }
        /// <summary>
        /// EInvoiceItemGroup counts completion from this flag. In CountCompleted, an item whose
        /// HasChanges returns true is not counted even when this is set.
        /// </summary>
        public bool Completed { get; set; }
    }
}
