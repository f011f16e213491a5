using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using AddinRibbon.Interfaces;
using SharedExcel;
using SimpleJSON;
using Xunit;

namespace ValbeVio.Tests
{
    /// <summary>
    /// The layout metadata that the export step (CollectDataStep) reads through IExcelLayout, for
    /// the layout cached for the active window.
    /// </summary>
    public class LayoutMetadataTests
    {
        private static SheetLayoutInfo Sheet(int page, Rect overflow)
        {
            return new SheetLayoutInfo
            {
                Page = page,
                OverflowBox = overflow,
                SheetFormulas = new List<FormulaHelper>(),
                SheetComments = new Dictionary<string, CommentHelper>(),
            };
        }

        private static ExcelLayoutInfo Layout()
        {
            ExcelLayoutInfo layout = new ExcelLayoutInfo
            {
                Margins = new Margins { leftMargin = 10, topMargin = 20, rightMargin = 30, bottomMargin = 40 },
                PageMergeCache = new PageMergeHelper(),
                SheetsLayoutInfo = new Dictionary<string, SheetLayoutInfo>
                {
                    ["Data"] = Sheet(3, new Rect(100, 5, 50, 40)),
                    ["Data4"] = Sheet(1, new Rect(60, 7, 50, 30)),
                    ["Data5"] = Sheet(2, new Rect(40, 9, 50, 20)),
                },
            };
            layout.PageMergeCache.noneMerge.Add(3);
            layout.PageMergeCache.horizontalMerge.Add(new List<uint> { 1, 2 });
            return layout;
        }

        private static IExcelLayout WithLayout(ExcelHost host, ExcelLayoutInfo layout)
        {
            host.Open(part => ExcelHost.AddSheet(part, "Data", new[] { new object[] { 1 } }));
            host.AddIn.ExcelLayoutCache[host.Application.ActiveWindow.Hwnd] = layout;
            return host.AddIn;
        }

        [Fact]
        public void TextExtractionRegions_FollowThePageMerges()
        {
            using (ExcelHost host = new ExcelHost())
            {
                JSONArray regions = JSON.Parse(WithLayout(host, Layout()).GetTextExtractionRegions()).AsArray;

                Assert.Equal(2, regions.Count);
                // Pages 1 and 2 side by side: x adds each page's overflow x less 2, the height
                // is the last page's.
                JSONNode merged = regions[0];
                Assert.Equal("1", merged["id"].Value);
                Assert.Equal("1", merged["dataId"].Value);
                Assert.Equal(10 + 58 + 38, merged["x"].AsDouble);
                Assert.Equal(20 + 9 - 2, merged["y"].AsDouble);
                Assert.Equal(30, merged["width"].AsDouble);
                Assert.Equal(24, merged["height"].AsDouble);
                JSONNode single = regions[1];
                Assert.Equal("2", single["id"].Value);
                Assert.Equal("3", single["dataId"].Value);
                Assert.Equal(10 + 100 - 2, single["x"].AsDouble);
                Assert.Equal(44, single["height"].AsDouble);

                Assert.True(host.AddIn.NeedsToCombineContent());
                JSONNode combine = JSON.Parse(host.AddIn.PageContentCombineProperty());
                Assert.Equal(2, combine["horizontal"][0].Count);
            }
        }

        [Fact]
        public void TextExtractionRegions_WithoutALayoutGiveTheErrorText()
        {
            using (ExcelHost host = new ExcelHost())
            {
                host.Open(part => ExcelHost.AddSheet(part, "Data", new[] { new object[] { 1 } }));
                Assert.Equal(Localization.ExceptionOccured, host.AddIn.GetTextExtractionRegions());
                Assert.Equal(0, host.AddIn.FormulasInfo().Count);
                Assert.False(host.AddIn.ContainsComments());
                Assert.False(host.AddIn.NeedsToCombineContent());
            }
        }

        [Fact]
        public void FormulasAndComments_AreHandedOnInTheFormTheExportReads()
        {
            using (ExcelHost host = new ExcelHost())
            {
                ExcelLayoutInfo layout = Layout();
                SheetLayoutInfo data = layout.SheetsLayoutInfo["Data"];
                data.SheetFormulas.Add(new FormulaHelper
                {
                    address = "C4", relativeAddress = "B2", formula = "=A1*2", value = "4",
                    ReferencedCells = new List<Tuple<string, DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues>> { Tuple.Create("A1", DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues.Left) },
                    BoundingBox = new Region(5, 6, 7, 8),
                });
                data.SheetFormulas.Add(new FormulaHelper { address = "C5", relativeAddress = "B3", formula = "=A2", value = "1", BoundingBox = new Region() });
                data.SheetComments["C4"] = new CommentHelper
                {
                    address = "C4", relativeAddress = "B2", comment = "Check this", author = "Ann", CommentType = CommentType.COMMENT,
                    BoundingBox = new Region(1, 2, 3, 4),
                    Replies = new List<CommentHelper> { new CommentHelper { comment = "Done", author = "Bob", CommentType = CommentType.COMMENT } },
                };
                IExcelLayout excel = WithLayout(host, layout);

                JSONObject info = excel.FormulasInfo();
                Assert.True(excel.ContainsFormulas());
                Assert.Equal(3, info.Count);
                Assert.Equal(new double[] { 10, 20, 30, 40 }, info["margins-LTRB"].AsArray.Children.Select(n => n.AsDouble));
                Assert.Equal(2, info["formulas"].AsArray.Count);
                Assert.Equal("A1", info["formulas"][0]["references"][0].Value);
                // Only a formula placed on the page (with a box) is drawn in the viewer.
                Assert.Equal(1, info["formulas-doxiview"]["cells"].AsArray.Count);

                Assert.True(excel.ContainsComments());
                Assert.True(excel.ContainsThreadedComments());
                string xfdf = excel.CommentsInfo();
                Assert.StartsWith("<?xml", xfdf);
                Assert.Contains("rect=\"11,22,14,26\"", xfdf);
                Assert.Contains("<contents>Check this</contents>", xfdf);
                Assert.Contains("inreplyto=\"comment-1-C4\"", xfdf);
            }
        }
    }
}
