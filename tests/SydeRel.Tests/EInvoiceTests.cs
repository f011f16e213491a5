using System;
using System.Collections.Generic;
using System.Drawing;
using AddinRibbon.EInvoice;
using AddinRibbon.Interfaces;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Tests
{
    /// <summary>
    /// The e-invoice pane: its format, and the invoice's fields marked in the document by the
    /// colour of their items.
    /// </summary>
    public class EInvoiceTests
    {
        [Fact]
        public void TheChosenFormatIsThePanesFormat()
        {
            using (var host = new WordTestHost())
            {
                host.Open(body => body.Append(WordTestHost.Paragraph("Invoice")));
                host.AddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.XRechnung302);
                Assert.Equal(EInvoiceFormat.XRechnung302, host.AddIn.GetCurrentEInvoiceFormat());
                Assert.False(host.AddIn.GetEInvoicePaneVisibility());

                host.AddIn.SetCurrentEInvoiceFormat(EInvoiceFormat.FatturaPA);
                Assert.Equal(EInvoiceFormat.FatturaPA, host.AddIn.GetCurrentEInvoiceFormat());
            }
        }

        [Fact]
        public void TheNextSelectedTextIsPaintedInTheItemsColourAndRecognisedByIt()
        {
            using (var host = new WordTestHost())
            {
                Word.Document invoice = host.Open(body =>
                {
                    body.Append(WordTestHost.Paragraph("Invoice"));
                    body.Append(WordTestHost.Paragraph("4711"));
                });
                Color orange = Color.FromArgb(255, 128, 0);
                Func<bool> hasChanges = null;
                bool aborted = false;
                host.AddIn.PaintItem(orange, check => hasChanges = check, () => aborted = true);

                // An insertion point has no text: the painting waits for a selection.
                Word.Range number = invoice.Paragraphs[2].Range;
                invoice.ActiveWindow.Selection.SetRange(number.Start, number.Start);
                Assert.Null(hasChanges);
                invoice.ActiveWindow.Selection.SetRange(number.Start, number.End - 1);

                Assert.Equal((Word.WdColor)0x0080FF, number.Font.Color);
                Assert.False(hasChanges());
                Assert.False(aborted);
                EInvoiceItem item = new EInvoiceItem("Invoice number", "", orange, EInvoiceItemType.Mandatory, "", "");
                EInvoiceItem buyer = new EInvoiceItem("Buyer", "", Color.FromArgb(0, 0, 255), EInvoiceItemType.Mandatory, "", "");
                host.AddIn.ColorMatcher(invoice, new Dictionary<int, EInvoiceItem> { [item.BGR24] = item, [buyer.BGR24] = buyer });
                Assert.True(item.Completed);
                Assert.False(buyer.Completed);

                number.Font.Color = Word.WdColor.wdColorBlack;
                Assert.True(hasChanges());

                // A selection in another document cancels a painting that still waits.
                host.AddIn.PaintItem(orange, check => { }, () => aborted = true);
                Word.Document other = host.Open(body => body.Append(WordTestHost.Paragraph("Other")), "Other.docx");
                other.ActiveWindow.Selection.SetRange(0, 5);
                Assert.True(aborted);
                Assert.Equal(Word.WdColor.wdColorAutomatic, other.Paragraphs[1].Range.Font.Color);
            }
        }
    }
}
