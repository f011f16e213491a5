using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using SimpleJSON;
using SydeRel.UA;
using SydeRel.Utils;
using Xunit;
using W = DocumentFormat.OpenXml.Wordprocessing;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Tests
{
    /// <summary>
    /// The PDF/UA facts gathered for the engine from .docx files (UAHelper), and the alt-text rule
    /// of the review. UACompliance's other checks return WPF inspector pages, which Mono cannot load.
    /// </summary>
    public class UATests
    {
        private static W.TableRow Row(W.TableRowProperties properties, params W.TableCell[] cells)
        {
            W.TableRow row = new W.TableRow();
            if (properties != null) row.Append(properties);
            row.Append(cells);
            return row;
        }

        private static W.TableCell Cell(string text, params OpenXmlElement[] properties) =>
            new W.TableCell(new W.TableCellProperties(properties), WordTestHost.Paragraph(text));

        [Fact]
        public void HeaderRowsMergedCellsAndATableAcrossPagesAreHandedToTheEngine()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = host.Open(body =>
                {
                    var table = new W.Table(new W.TableGrid(new W.GridColumn(), new W.GridColumn(), new W.GridColumn()),
                        Row(new W.TableRowProperties(new W.ConditionalFormatStyle { FirstRow = true }, new W.TableHeader()), Cell("Item"), Cell("Count"), Cell("Note")),
                        Row(null, Cell("Paper", new W.GridSpan { Val = 2 }), Cell("kept", new W.VerticalMerge { Val = W.MergedCellValues.Restart })),
                        Row(null, Cell("Ink"), Cell("1"), Cell("", new W.VerticalMerge())));
                    for (int i = 0; i < 60; i++) table.Append(Row(null, Cell("Line " + i), Cell("1"), Cell("")));
                    // The table's caption below it starts the next page.
                    var caption = new W.Paragraph(new W.ParagraphProperties(new W.PageBreakBefore()), new W.SimpleField(new W.Run(new W.Text("1"))) { Instruction = " SEQ Table " }, new W.Run(new W.Text(" Orders")));
                    body.Append(WordTestHost.Paragraph("Orders"), table, caption);
                });
                JSONObject information = new JSONObject();

                using (var wrapper = new WordprocessingDocumentWrapper(host.Application, document))
                {
                    UAHelper.ProcessMsoTables(information, document, wrapper, new List<Action>());
                    UAHelper.ProcessTableMergedCells(information, document, wrapper);
                }

                JSONNode rows = information["tableCellsMetadata"][0]["cells"];
                Assert.Equal(3, rows[0]["header"].Count);
                Assert.Equal(2, rows[1]["cells"][0]["colspan"].AsInt);
                Assert.Equal(2, rows[1]["cells"][1]["rowspan"].AsInt);
                Assert.True(rows[2]["cells"][2]["remove"].AsBool);
                Assert.Equal(3, rows[3]["cells"].Count);
                // The table runs from page 1 onto page 2, where its repeated header row is dropped.
                JSONNode split = information["msoTables"];
                Assert.Equal(0, split["JointTables"][0].AsInt);
                Assert.Equal(0, split["RemoveTableHeaderRepeat"][0].AsInt);
                Assert.True(information["tableCaptions"][0]["captionDetachedFromRange"].AsBool);
            }
        }

        [Fact]
        public void TextInAnotherLanguageThanTheDocumentIsListedWithItsFirstWords()
        {
            using (var host = new WordTestHost())
            {
                W.Paragraph Spoken(string text, string language) => new W.Paragraph(new W.Run(
                    new W.RunProperties(new W.Languages { Val = language }), new W.Text(text)));
                Word.Document document = host.Open(body => body.Append(
                    Spoken("Guten Tag und willkommen", "de-DE"), Spoken("Merci beaucoup pour tout", "fr-FR")));
                JSONObject information = new JSONObject { { "language", "de-DE" } };

                using (var wrapper = new WordprocessingDocumentWrapper(host.Application, document))
                {
                    UAHelper.ProcessTextLanguages(information, wrapper);
                }

                JSONNode ranges = information["textLanguageRanges"];
                Assert.Equal(1, ranges.Count);
                Assert.Equal("fr-FR", (string)ranges[0]["language"]);
                Assert.Equal("Merci beaucoup pour", (string)ranges[0]["phrase"]);
            }
        }

        [Fact]
        public void AListInterruptedByBodyTextIsReadAsTwoListsOfTheirOwnItems()
        {
            using (var host = new WordTestHost())
            {
                W.Paragraph Item(string text) => new W.Paragraph(
                    new W.ParagraphProperties(new W.NumberingProperties(new W.NumberingLevelReference { Val = 0 }, new W.NumberingId { Val = 1 })),
                    new W.Run(new W.Text(text)));
                Word.Document document = host.Open(body => body.Append(
                    Item("One"), Item("Two"), WordTestHost.Paragraph("Between"), Item("Three"), Item("Four")));

                var listings = UAHelper.ProcessListings(document);

                // Each run of items is one list, its last item included.
                Assert.Equal(new[] { 2, 2 }, listings.Select(l => l.Symbols[1].Count));
            }
        }

        [Fact]
        public void OnlyFormControlsWithoutAltTextAreReportedForReview()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = host.Open(body => body.Append(WordTestHost.Paragraph("Form")));
                document.InlineShapes.AddOLEControl("Forms.CheckBox.1", document.Paragraphs[1].Range).AlternativeText = "Accept the terms";
                document.InlineShapes.AddOLEControl("Forms.TextBox.1", document.Paragraphs[1].Range);

                var missing = FormFields.FormControl.CollectFormFieldElements(document, false).Where(e => e.NeedsAltText).ToList();

                Assert.Single(missing);
                missing[0].AlternativeText = "Your name";
                Assert.DoesNotContain(FormFields.FormControl.CollectFormFieldElements(document, false), e => e.NeedsAltText);
            }
        }
    }
}
