/*
 * The Excel layout metadata that the export hands to the PDF engine (CollectDataStep through
 * IExcelLayout): formulas with their boxes, comments as XFDF, and how pages are combined. Pages are
 * numbered by the position of their sheet in the layout (1-based), as EMFLayoutTool numbers them.
 */
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Xml.Linq;
using SimpleJSON;

namespace SharedExcel
{
    public static class ExcelFormulas
    {
        public static bool ContainsFormulas(ExcelLayoutInfo Layout)
        {
            return Layout.SheetsLayoutInfo != null && Layout.SheetsLayoutInfo.Values.Any(s => s.SheetFormulas != null && s.SheetFormulas.Count > 0);
        }

        /// <summary>
        /// "margins-LTRB": the page margins in points; "formulas": one entry per formula cell;
        /// "formulas-doxiview": {"cells": the formulas placed on the page (with a box)}.
        /// </summary>
        public static JSONObject FormulasInfo(ExcelLayoutInfo Layout)
        {
            JSONArray Margins = new JSONArray();
            Margins.Add(Layout.Margins?.leftMargin ?? 0);
            Margins.Add(Layout.Margins?.topMargin ?? 0);
            Margins.Add(Layout.Margins?.rightMargin ?? 0);
            Margins.Add(Layout.Margins?.bottomMargin ?? 0);

            JSONArray Formulas = new JSONArray();
            JSONArray Cells = new JSONArray();
            int Page = 0;
            foreach (SheetLayoutInfo Sheet in Layout.SheetsLayoutInfo?.Values ?? Enumerable.Empty<SheetLayoutInfo>())
            {
                Page++;
                foreach (FormulaHelper Formula in Sheet.SheetFormulas ?? new List<FormulaHelper>())
                {
                    JSONObject Entry = new JSONObject
                    {
                        ["page"] = Page,
                        ["address"] = Formula.address ?? "",
                        ["relativeAddress"] = Formula.relativeAddress ?? "",
                        ["formula"] = Formula.formula ?? "",
                        ["value"] = Formula.value ?? "",
                    };
                    if (Formula.type != null) Entry["type"] = Formula.type;
                    if (Formula.relativeReference != null) Entry["reference"] = Formula.relativeReference;
                    JSONArray References = new JSONArray();
                    foreach (var Referenced in Formula.ReferencedCells ?? new List<System.Tuple<string, DocumentFormat.OpenXml.Spreadsheet.HorizontalAlignmentValues>>())
                    {
                        References.Add(Referenced.Item1);
                    }
                    Entry["references"] = References;
                    Formulas.Add(Entry);

                    if (IsPlaced(Formula.BoundingBox))
                    {
                        JSONObject Cell = new JSONObject
                        {
                            ["page"] = Page,
                            ["formula"] = Formula.formula ?? "",
                            ["box"] = Box(Formula.BoundingBox),
                        };
                        JSONArray Regions = new JSONArray();
                        foreach (Region Referenced in Formula.Regions ?? new List<Region>())
                        {
                            Regions.Add(Box(Referenced));
                        }
                        Cell["references"] = Regions;
                        Cells.Add(Cell);
                    }
                }
            }

            return new JSONObject
            {
                ["margins-LTRB"] = Margins,
                ["formulas"] = Formulas,
                ["formulas-doxiview"] = new JSONObject { ["cells"] = Cells },
            };
        }

        internal static bool IsPlaced(Region Box)
        {
            return Box != null && Box.width > 0 && Box.height > 0;
        }

        internal static JSONArray Box(Region Box)
        {
            JSONArray Result = new JSONArray();
            Result.Add(Box.left);
            Result.Add(Box.top);
            Result.Add(Box.width);
            Result.Add(Box.height);
            return Result;
        }
    }

    public static class ExcelComments
    {
        public static bool ContainsComments(ExcelLayoutInfo Layout)
        {
            return Layout.SheetsLayoutInfo != null && Layout.SheetsLayoutInfo.Values.Any(s => s.SheetComments != null && s.SheetComments.Count > 0);
        }

        public static bool ContainsThreadedComments(ExcelLayoutInfo Layout)
        {
            return ContainsComments(Layout) && Layout.SheetsLayoutInfo.Values.Any(s => s.SheetComments != null && s.SheetComments.Values.Any(c => c.CommentType == CommentType.COMMENT));
        }

        /// <summary>
        /// The comments as XFDF text annotations: one per comment (page 0-based, rect in points
        /// from the page's top-left, the margins added), replies pointing at their comment.
        /// </summary>
        public static string CommentsInfo(ExcelLayoutInfo Layout)
        {
            XNamespace Xfdf = "http://ns.adobe.com/xfdf/";
            XElement Annots = new XElement(Xfdf + "annots");
            int Page = 0;
            foreach (SheetLayoutInfo Sheet in Layout.SheetsLayoutInfo?.Values ?? Enumerable.Empty<SheetLayoutInfo>())
            {
                foreach (CommentHelper Comment in Sheet.SheetComments?.Values ?? Enumerable.Empty<CommentHelper>())
                {
                    string Name = "comment-" + (Page + 1) + "-" + Comment.address;
                    Annots.Add(Annotation(Xfdf, Layout, Page, Comment, Name, null));
                    int Reply = 0;
                    foreach (CommentHelper Answer in Comment.Replies ?? new List<CommentHelper>())
                    {
                        Annots.Add(Annotation(Xfdf, Layout, Page, Answer, Name + "-" + ++Reply, Name));
                    }
                }
                Page++;
            }
            return "<?xml version=\"1.0\" encoding=\"UTF-8\"?>" + new XElement(Xfdf + "xfdf", Annots).ToString(SaveOptions.DisableFormatting);
        }

        private static XElement Annotation(XNamespace Xfdf, ExcelLayoutInfo Layout, int Page, CommentHelper Comment, string Name, string InReplyTo)
        {
            Region Box = Comment.BoundingBox ?? new Region();
            double Left = (Layout.Margins?.leftMargin ?? 0) + Box.left;
            double Top = (Layout.Margins?.topMargin ?? 0) + Box.top;
            XElement Text = new XElement(Xfdf + "text",
                new XAttribute("page", Page),
                new XAttribute("rect", string.Join(",", new[] { Left, Top, Left + Box.width, Top + Box.height }.Select(v => v.ToString(CultureInfo.InvariantCulture)))),
                new XAttribute("title", Comment.author ?? ""),
                new XAttribute("name", Name),
                new XElement(Xfdf + "contents", Comment.comment ?? ""));
            if (InReplyTo != null)
            {
                Text.Add(new XAttribute("inreplyto", InReplyTo));
            }
            return Text;
        }
    }

    public static class ExcelPageContentCombine
    {
        /// <summary>True when some pages are to be joined into one (a group of more than one page).</summary>
        public static bool NeedsToCombineContent(PageMergeHelper PageMerge)
        {
            return PageMerge.horizontalMerge.Any(g => g.Count > 1)
                || PageMerge.verticalMerge.Any(g => g.Count > 1)
                || PageMerge.rectangleMerge.Any(g => g.Item1.Count > 1);
        }

        /// <summary>
        /// The page groups as JSON: {"none": [pages], "horizontal": [[pages]], "vertical": [[pages]],
        /// "rectangle": [{"pages": [pages], "rows": n, "columns": n}]}.
        /// </summary>
        public static string PageContentCombineProperty(PageMergeHelper PageMerge)
        {
            return new JSONObject
            {
                ["none"] = Pages(PageMerge.noneMerge),
                ["horizontal"] = Groups(PageMerge.horizontalMerge),
                ["vertical"] = Groups(PageMerge.verticalMerge),
                ["rectangle"] = Rectangles(PageMerge.rectangleMerge),
            }.ToString();
        }

        private static JSONArray Pages(IEnumerable<uint> Pages)
        {
            JSONArray Result = new JSONArray();
            foreach (uint Page in Pages) Result.Add((int)Page);
            return Result;
        }

        private static JSONArray Groups(IEnumerable<List<uint>> Groups)
        {
            JSONArray Result = new JSONArray();
            foreach (List<uint> Group in Groups) Result.Add(Pages(Group));
            return Result;
        }

        private static JSONArray Rectangles(IEnumerable<System.Tuple<List<uint>, System.Tuple<int, int>>> Rectangles)
        {
            JSONArray Result = new JSONArray();
            foreach (var Rectangle in Rectangles)
            {
                Result.Add(new JSONObject
                {
                    ["pages"] = Pages(Rectangle.Item1),
                    ["rows"] = Rectangle.Item2.Item1,
                    ["columns"] = Rectangle.Item2.Item2,
                });
            }
            return Result;
        }
    }
}
