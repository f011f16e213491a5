/*
 * The flags combine with |, so HybridPDF | EInvoice gives 0x9.
 */
using System;

namespace AddinRibbon.Saving
{
    [Flags]
    public enum Modifier
    {
        None = 0x0,
        HybridPDF = 0x1,
        PDFUA = 0x2,
        FormFields = 0x4,
        EInvoice = 0x8
    }
}
