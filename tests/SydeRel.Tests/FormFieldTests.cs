using System.Linq;
using AddinRibbon.BrewerSettings;
using SimpleJSON;
using SydeRel.FormFields;
using Xunit;
using Word = Microsoft.Office.Interop.Word;

namespace SydeRel.Tests
{
    /// <summary>Form fields: inserted through the ribbon, exported to the engine's JSON.</summary>
    public class FormFieldTests
    {
        private static Word.Document Letter(WordTestHost host) => host.Open(body =>
        {
            body.Append(WordTestHost.Paragraph("Order form"));
            body.Append(WordTestHost.Paragraph("Name and signature"));
        });

        [Fact]
        public void ExportHoldsTheCheckBoxTextBoxAndSignatureWithARedactAreaEach()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                Word.InlineShape box = document.InlineShapes.AddOLEControl("Forms.CheckBox.1", document.Paragraphs[1].Range);
                box.AlternativeText = "Accept";
                document.InlineShapes.AddOLEControl("Forms.TextBox.1", document.Paragraphs[2].Range);
                Word.Shape signature = document.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, 100, 200, 150, 40);
                signature.Title = CustomSignatureControl.Tag;

                var result = FormFields.FormFields.Export(host.Application, document.ActiveWindow, CheckBoxStyle.Cross);
                JSONObject form = result.Item1;
                JSONArray redact = result.Item2;

                JSONArray kids = form["Kids"].AsArray;
                Assert.Equal(3, kids.Count);
                Assert.Equal(3, redact.Count);
                // Signatures come first: a box padded by 2 points on each side for the redaction.
                Assert.Equal("kP", (string)kids[0]["bB"]);
                Assert.Equal(98f, redact[0]["Rect"][0]["Left"].AsFloat);
                Assert.Equal(154f, redact[0]["Rect"][0]["Width"].AsFloat);
                Assert.Equal("Widget", (string)kids[1]["subtype"]);
                Assert.Equal("Cross", (string)kids[1]["checkboxStyle"]);
                Assert.Equal("Accept", (string)kids[1]["alternativeText"]);
                Assert.Equal("Cm", (string)kids[2]["bB"]);
                Assert.All(redact.Children, area => Assert.Equal("1", (string)area["Page"]));
            }
        }

        [Fact]
        public void ComboAndListBoxesAreExportedAsChoiceFieldsWithTheirEntries()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                dynamic combo = document.InlineShapes.AddOLEControl("Forms.ComboBox.1", document.Paragraphs[1].Range).OLEFormat.Object;
                combo.AddItem("Post");
                combo.AddItem("Courier");
                dynamic list = document.InlineShapes.AddOLEControl("Forms.ListBox.1", document.Paragraphs[2].Range).OLEFormat.Object;
                list.AddItem("Red");
                list.AddItem("Blue");

                JSONArray kids = FormFields.FormFields.Export(host.Application, document.ActiveWindow, CheckBoxStyle.Check).Item1["Kids"].AsArray;

                JSONNode comboField = kids.Children.Single(k => k["choices"] != null);
                Assert.Equal(new[] { "Post", "Courier" }, comboField["choices"].Children.Select(c => (string)c));
                JSONNode listField = kids.Children.Single(k => k["Opt"] != null);
                Assert.Equal("Ch", (string)listField["FT"]);
                Assert.Equal(new[] { "Red", "Blue" }, listField["Opt"].Children.Select(c => (string)c));
            }
        }

        [Fact]
        public void FieldsAddedThroughTheRibbonAreReadBackEachInOneUndoStep()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                host.Press("Ribbon_RadioButtonControl");
                host.Press("Ribbon_RadioButtonControl");
                host.Press("Ribbon_SignatureControl");

                JSONObject form = host.AddIn.ExportFormFields(CheckBoxStyle.Check).Item1;

                // Option buttons without a group name form a group each.
                var radios = form["Kids"].Children.Where(k => (string)k["FT"] == "Btn").ToList();
                Assert.Equal(2, radios.Count);
                Assert.All(radios, r => Assert.Equal(1, r["Kids"].Count));
                Assert.Single(form["Kids"].Children, k => (string)k["bB"] == "kP");
                Assert.Equal(new[] { "RadioButton", "RadioButton", "g" }, host.Application.UndoRecord.Records);
            }
        }

        [Fact]
        public void ASignatureTaggedInItsTitleIsNotReadInCompatibilityMode()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                host.Press("Ribbon_SignatureControl");
                host.Application.CommandBars.VisibleMso["InactiveCompatibility"] = true;

                var result = FormFields.FormFields.Export(host.Application, document.ActiveWindow, CheckBoxStyle.Check);
                JSONObject form = result.Item1;
                JSONArray redact = result.Item2;

                Assert.Equal(0, form.Count);
                Assert.Equal(0, redact.Count);
            }
        }

        [Fact]
        public void ControlsOnOneLineTakeTheTallestHeightForTheCheckMark()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                Word.InlineShape box = document.InlineShapes.AddOLEControl("Forms.CheckBox.1", document.Paragraphs[1].Range);
                box.Height = 16;
                document.InlineShapes.AddOLEControl("Forms.TextBox.1", document.Paragraphs[1].Range).Height = 24;

                JSONObject form = FormFields.FormFields.Export(host.Application, document.ActiveWindow, CheckBoxStyle.Check).Item1;

                JSONNode check = form["Kids"].Children.Single(k => (string)k["subtype"] == "Widget");
                float top = document.Paragraphs[1].Range.Information[Word.WdInformation.wdVerticalPositionRelativeToPage];
                // Centred in its own 16 points, then moved down by the line's 24 - 16.
                Assert.Equal(top + 3 + 8, check["destination"][0]["rect"][1].AsFloat);
            }
        }

        [Fact]
        public void AFloatingShapeCentredOnThePageIsPlacedFromThePageWidthAndKeepsItsAnchoring()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                Word.Shape shape = document.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, -999995, 300, 100, 40);
                shape.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin;

                FormControl.GetShapeTopLeft(document, shape, out float top, out float left);

                Assert.Equal(document.PageSetup.PageWidth / 2 - 50, left);
                Assert.Equal(300, top);
                Assert.Equal(Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin, shape.RelativeHorizontalPosition);
            }
        }

        [Fact]
        public void AFloatingShapeAlignedToTheMarginsStartsAtTheMargins()
        {
            using (var host = new WordTestHost())
            {
                Word.Document document = Letter(host);
                // Word's codes for "left" and "top" alignment, taken relative to the margins.
                Word.Shape shape = document.Shapes.AddTextbox(Microsoft.Office.Core.MsoTextOrientation.msoTextOrientationHorizontal, -999998, -999999, 100, 40);
                shape.RelativeHorizontalPosition = Word.WdRelativeHorizontalPosition.wdRelativeHorizontalPositionMargin;
                shape.RelativeVerticalPosition = Word.WdRelativeVerticalPosition.wdRelativeVerticalPositionMargin;

                FormControl.GetShapeTopLeft(document, shape, out float top, out float left);

                Assert.Equal(document.PageSetup.LeftMargin, left);
                Assert.Equal(document.PageSetup.TopMargin, top);
            }
        }
    }
}
