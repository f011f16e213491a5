/*
 * Describes one validation error. It carries delegates, set by whoever creates it, that let the
 * error manager select, expand, collapse and locate the related UI.
 */
using System;
using System.Linq;

namespace AddinRibbon {
    /// <summary>
    /// Universal object that can be used by the wizard and the main program to display errors
    /// </summary>
    public class EInvoiceError : IComparable<EInvoiceError> {
        public int Order { get; set; }
        public string Name { get; set; }
        public string Path { get; set; }
        public EInvoiceErrorCategory Category { get; set; }
        public EInvoiceErrorType Type { get; set; }
        public string Content { get; set; }

        public EInvoiceErrorHost.BottomRightPosition GetPosition { get; set; }
        public Action ExpandGroup { get; set; }
        public Action CollapseGroup { get; set; }
        public Action SelectHostPanel { get; set; }

        /// <summary>
        /// Errors are ordered by Order alone. A null error sorts first, and equal Orders compare as
        /// equal.
        /// </summary>
        public int CompareTo(EInvoiceError Other) {
            if (Other == null) return 1;
            if (Order > Other.Order) return 1;
            if (Order < Other.Order) return -1;
            return 0;
        }
    }
}
