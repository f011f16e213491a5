// Part of the Word stand-in: reads a .docx into the in-memory document (paragraphs, headings,
// lists, tables, pictures, hyperlinks, SEQ fields, content controls, core properties) and writes
// the paragraphs of a new document as a .docx, both with DocumentFormat.OpenXml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using Microsoft.Office.Core;
using W = DocumentFormat.OpenXml.Wordprocessing;
using DW = DocumentFormat.OpenXml.Drawing.Wordprocessing;

namespace Microsoft.Office.Interop.Word
{
	internal static class DocxReader
	{
		private const float EmuPerPoint = 12700f;

		public static void Read(Document D, string Path)
		{
			using (var Package = WordprocessingDocument.Open(Path, false))
			{
				var Body = Package.MainDocumentPart?.Document?.Body;
				if (Body == null) return;
				var Reader = new Reader(D, Package);
				D.Paras.Clear();
				foreach (var Element in Body.Elements()) Reader.Block(Element, null);
				if (D.Paras.Count == 0) D.Paras.Add(new Para());
				var Props = Package.PackageProperties;
				SetProperty(D, WdBuiltInProperty.wdPropertyTitle, Props.Title);
				SetProperty(D, WdBuiltInProperty.wdPropertySubject, Props.Subject);
				SetProperty(D, WdBuiltInProperty.wdPropertyAuthor, Props.Creator);
				SetProperty(D, WdBuiltInProperty.wdPropertyKeywords, Props.Keywords);
			}
		}

		private static void SetProperty(Document D, WdBuiltInProperty Property, string Value)
		{
			D.BuiltInDocumentProperties[Property].Value = Value ?? "";
		}

		private class Reader
		{
			private readonly Document D;
			private readonly WordprocessingDocument Package;
			private readonly Dictionary<string, int> StyleOutline = new Dictionary<string, int>();
			private readonly Dictionary<int, List> Lists = new Dictionary<int, List>();
			private bool BreakPending;

			public Reader(Document D, WordprocessingDocument Package)
			{
				this.D = D;
				this.Package = Package;
				var Styles = Package.MainDocumentPart.StyleDefinitionsPart?.Styles;
				if (Styles != null)
				{
					foreach (W.Style Style in Styles.Elements<W.Style>())
					{
						var Level = Style.StyleParagraphProperties?.OutlineLevel?.Val;
						if (Level != null && Style.StyleId != null) StyleOutline[Style.StyleId] = Level.Value + 1;
					}
				}
			}

			public void Block(OpenXmlElement Element, Table Parent)
			{
				switch (Element)
				{
					case W.Paragraph P: Paragraph(P); break;
					case W.Table T: Table(T, Parent); break;
					case W.SdtBlock Sdt:
						int First = D.Paras.Count;
						foreach (var Child in Sdt.SdtContentBlock?.Elements() ?? Enumerable.Empty<OpenXmlElement>()) Block(Child, Parent);
						if (D.Paras.Count > First)
						{
							var Control = new ContentControl(D, WdContentControlType.wdContentControlRichText, new Range(D, D.ParaStart(First), D.ParaEnd(D.Paras.Count - 1)));
							Control.Tag = Sdt.SdtProperties?.GetFirstChild<W.Tag>()?.Val?.Value ?? "";
							Control.Title = Sdt.SdtProperties?.GetFirstChild<W.SdtAlias>()?.Val?.Value ?? "";
							D.AllContentControls.Add(Control);
						}
						break;
				}
			}

			private Para NewPara()
			{
				var Para = new Para { PageBreakBefore = BreakPending };
				BreakPending = false;
				D.Paras.Add(Para);
				return Para;
			}

			private void Paragraph(W.Paragraph P)
			{
				Para Para = NewPara();
				int Index = D.Paras.Count - 1;
				var Props = P.ParagraphProperties;
				if (Props?.PageBreakBefore != null) Para.PageBreakBefore = true;
				string Style = Props?.ParagraphStyleId?.Val?.Value;
				if (Props?.OutlineLevel?.Val != null) Para.Outline = Props.OutlineLevel.Val.Value + 1;
				else if (Style != null && StyleOutline.TryGetValue(Style, out int Level)) Para.Outline = Level;
				else if (Style != null && Style.StartsWith("Heading", StringComparison.OrdinalIgnoreCase) && int.TryParse(Style.Substring(7), out int H)) Para.Outline = H;
				if (Para.Outline > 10) Para.Outline = 10;

				var Numbering = Props?.NumberingProperties?.NumberingId?.Val;
				if (Numbering != null && Numbering.Value != 0)
				{
					if (!Lists.TryGetValue(Numbering.Value, out List L)) Lists[Numbering.Value] = L = new List(D);
					Para.List = L;
					Para.ListString = "\u2022";
				}

				string Lang = P.Descendants<W.Languages>().FirstOrDefault()?.Val?.Value;
				if (Lang != null)
				{
					try { Para.Language = CultureInfo.GetCultureInfo(Lang).LCID; } catch (CultureNotFoundException) { }
				}

				foreach (var Element in P.Descendants())
				{
					switch (Element)
					{
						case W.Text T: Para.Text += T.Text; break;
						case W.TabChar _: Para.Text += "\t"; break;
						case W.Break B when B.Type != null && B.Type.Value == W.BreakValues.Page: BreakPending = true; break;
						case W.SimpleField F when (F.Instruction?.Value ?? "").Trim().StartsWith("SEQ"): Para.Fields.Add(WdFieldType.wdFieldSequence); break;
						case W.FieldCode C when C.Text.Trim().StartsWith("SEQ"): Para.Fields.Add(WdFieldType.wdFieldSequence); break;
						case W.Hyperlink Link:
							string Address = Link.Id?.Value == null ? null : Package.MainDocumentPart.HyperlinkRelationships.FirstOrDefault(R => R.Id == Link.Id.Value)?.Uri?.OriginalString;
							int Start = D.ParaStart(Index) + Para.Text.Length;
							D.AllHyperlinks.Add(new Hyperlink { Address = Address, SubAddress = Link.Anchor?.Value, TextToDisplay = Link.InnerText, Range = new Range(D, Start, Start + Link.InnerText.Length) });
							break;
						case W.Drawing Drawing: Picture(Drawing, Index, Para); break;
						case W.FormFieldData Data: LegacyField(Data, Index); break;
					}
				}
			}

			private void Picture(W.Drawing Drawing, int Index, Para Para)
			{
				var Inline = Drawing.Inline;
				var Anchor = Drawing.Anchor;
				var DocProps = Inline?.DocProperties ?? Anchor?.GetFirstChild<DW.DocProperties>();
				var Extent = Inline?.Extent ?? Anchor?.GetFirstChild<DW.Extent>();
				string Uri = Drawing.Descendants<DocumentFormat.OpenXml.Drawing.GraphicData>().FirstOrDefault()?.Uri?.Value ?? "";
				bool Chart = Uri.EndsWith("/chart");
				int Pos = D.ParaStart(Index) + Para.Text.Length;
				float Width = Extent?.Cx != null ? Extent.Cx.Value / EmuPerPoint : 100;
				float Height = Extent?.Cy != null ? Extent.Cy.Value / EmuPerPoint : 100;
				if (Inline != null)
				{
					Para.Text += "/";
					D.AllInlineShapes.Add(new InlineShape(D, Chart ? WdInlineShapeType.wdInlineShapeChart : WdInlineShapeType.wdInlineShapePicture, new Range(D, Pos, Pos + 1))
					{
						AlternativeText = DocProps?.Description?.Value ?? "",
						Title = DocProps?.Title?.Value ?? "",
						Width = Width,
						Height = Height,
					});
				}
				else if (Anchor != null)
				{
					var Shape = new Shape(D, Chart ? MsoShapeType.msoChart : MsoShapeType.msoPicture)
					{
						AlternativeText = DocProps?.Description?.Value ?? "",
						Title = DocProps?.Title?.Value ?? "",
						Left = (Anchor.HorizontalPosition?.PositionOffset?.Text is string X && long.TryParse(X, out long Xe)) ? Xe / EmuPerPoint : 0,
						Top = (Anchor.VerticalPosition?.PositionOffset?.Text is string Y && long.TryParse(Y, out long Ye)) ? Ye / EmuPerPoint : 0,
						Width = Width,
						Height = Height,
						Anchor = new Range(D, D.ParaStart(Index), D.ParaStart(Index)),
						Name = DocProps?.Name?.Value,
					};
					D.ShapeList.Add(Shape);
				}
			}

			/// <summary>A legacy form field (check box, text input, drop-down) in the paragraph.</summary>
			private void LegacyField(W.FormFieldData Data, int Index)
			{
				var Field = new FormField
				{
					Name = Data.GetFirstChild<W.FormFieldName>()?.Val?.Value ?? "",
					Range = new Range(D, D.ParaStart(Index), D.ParaEnd(Index) - 1),
				};
				var Check = Data.GetFirstChild<W.CheckBox>();
				var DropDown = Data.GetFirstChild<W.DropDownListFormField>();
				if (Check != null)
				{
					Field.Type = WdFieldType.wdFieldFormCheckBox;
					Field.CheckBox.Value = Check.GetFirstChild<W.Checked>() != null;
				}
				else if (DropDown != null)
				{
					Field.Type = WdFieldType.wdFieldFormDropDown;
					foreach (var Entry in DropDown.Elements<W.ListEntryFormField>()) Field.DropDown.ListEntries.Add(Entry.Val?.Value);
					// Value is the 1-based index of the shown entry; w:result holds it 0-based (the first by default).
					if (Field.DropDown.ListEntries.Count > 0) Field.DropDown.Value = (DropDown.GetFirstChild<W.DropDownListSelection>()?.Val?.Value ?? 0) + 1;
				}
				else
				{
					Field.Type = WdFieldType.wdFieldFormTextInput;
				}
				D.AllFormFields.Add(Field);
			}

			private void Table(W.Table T, Table Parent)
			{
				var Rows = T.Elements<W.TableRow>().ToList();
				int Columns = Math.Max(1, T.GetFirstChild<W.TableGrid>()?.Elements<W.GridColumn>().Count() ?? Rows.Select(R => R.Elements<W.TableCell>().Count()).DefaultIfEmpty(1).Max());
				int First = Parent == null ? D.Paras.Count : D.Paras.Count - 1;
				var Result = new Table(D, First, Parent == null ? Math.Max(1, Rows.Count) : 1, Columns) { Parent = Parent };
				var Props = T.GetFirstChild<W.TableProperties>();
				var Look = Props?.GetFirstChild<W.TableLook>();
				if (Look != null)
				{
					int Flags = Look.Val?.Value != null ? int.Parse(Look.Val.Value, NumberStyles.HexNumber) : 0;
					Result.ApplyStyleHeadingRows = Look.FirstRow?.Value ?? (Flags & 0x20) != 0;
					Result.ApplyStyleFirstColumn = Look.FirstColumn?.Value ?? (Flags & 0x80) != 0;
				}
				Result.Descr = Props?.GetFirstChild<W.TableDescription>()?.Val?.Value ?? "";
				Result.Title = Props?.GetFirstChild<W.TableCaption>()?.Val?.Value ?? "";
				D.AllTables.Add(Result);
				if (Parent != null) return;
				foreach (var Row in Rows)
				{
					Para Para = NewPara();
					Para.Table = Result;
					Para.Text = string.Join("\t", Row.Elements<W.TableCell>().Select(C => string.Join(" ", C.Elements<W.Paragraph>().Select(P => P.InnerText))));
					foreach (var Nested in Row.Descendants<W.Table>().Where(N => N.Ancestors<W.Table>().First() == T)) Table(Nested, Result);
				}
				if (Rows.Count == 0) NewPara().Table = Result;
			}
		}

		/// <summary>A new document's paragraphs as a .docx (headings keep their outline level).</summary>
		public static void Write(Document D, string Path)
		{
			using (var Package = WordprocessingDocument.Create(Path, WordprocessingDocumentType.Document))
			{
				var Main = Package.AddMainDocumentPart();
				var Body = new W.Body();
				foreach (Para P in D.Paras)
				{
					var Paragraph = new W.Paragraph(new W.Run(new W.Text(P.Text) { Space = SpaceProcessingModeValues.Preserve }));
					if (P.Outline < 10) Paragraph.PrependChild(new W.ParagraphProperties(new W.OutlineLevel { Val = P.Outline - 1 }));
					Body.Append(Paragraph);
				}
				Main.Document = new W.Document(Body);
				Main.Document.Save();
			}
		}
	}
}
