/*
 * Gathers the ActiveX form controls of a Word document as FormControl objects: inline OLE controls
 * in the body and in text boxes, plus floating OLE control shapes. Collect clears the shared
 * radio-button state, turns each element into a control, and logs and skips any element that
 * fails. It appends the radio-button group helper only if an option button was created. It then
 * gives inlined controls on the same line a common LineHeight.
 */
using AddinRibbon.Utils;
using Microsoft.Office.Interop.Word;
using System;
using System.Collections.Generic;
using System.Linq;
using AddinRibbon.BrewerSettings;

namespace SydeRel.FormFields
{
	internal abstract class ActiveXControl : FormControl
	{
		public ActiveXControl(OLEFormat OLE, bool Inlined) : base()
		{
			this.OLE = OLE;
			this.Inlined = Inlined;
		}

		public OLEFormat OLE { get; }
		public dynamic OLEObj => OLE?.Object;
		public bool Inlined { get; }
		public float LineHeight { get; set; }

		/// <summary>
		/// Set by GetActiveXBaseControl when it builds an option button. Collect resets it before
		/// the loop and reads it afterwards.
		/// </summary>
		private static bool MustAddRadioButtonGroupHelper;

		public static List<FormControl> Collect(Document Document, CheckBoxStyle CheckBoxStyle)
		{
			List<FormControl> Controls = new List<FormControl>();

			// Cleared together with the helper singleton, so flags and groups left by an earlier
			// call do not carry into this result.
			MustAddRadioButtonGroupHelper = false;
			ActiveXRadioButtonGroupsHelper.Instance.Clear();

			foreach (FormFieldElement Element in GetFormFieldElements(Document))
			{
				try
				{
					Controls.Add(Element.GetControl(CheckBoxStyle));
				}
				catch (Exception ex)
				{
					// The failing element is dropped, so the list can hold fewer controls than
					// there were elements.
					QuickLogger.LogError($"{ex}");
				}
			}

			if (MustAddRadioButtonGroupHelper)
			{
				Controls.Add(ActiveXRadioButtonGroupsHelper.Instance);
			}

			/*
			 * Align the height of the ActiveXControl within in the same
			 * line and same page.
			 */
			var InlinedControls = Controls.OfType<ActiveXControl>()
				.Where(c => c.Inlined);
			// A line is an exact match on Top and Page. For example, heights 12 and 18 at Top 100
			// on page 2 both get LineHeight 18, while a control at Top 101 forms its own group.
			var ByLines = InlinedControls.GroupBy(c => new { Top = c.Top, Page = c.Page });
			foreach (var Line in ByLines)
			{
				float Max = Line.AsParallel().Max(c => c.Height);
				Line.AsParallel().ForAll(c => c.LineHeight = Max);
			}


			return Controls;
		}

		public static IEnumerable<FormFieldElement> GetFormFieldElements(Document Document)
		{
			// The yield order sets list order: body inline controls, then text-box contents, then
			// floating shapes.
			foreach (InlineShape IS in Document.InlineShapes)
			{
				if (IS.Type == WdInlineShapeType.wdInlineShapeOLEControlObject)
				{
					yield return new FormFieldElementInlineShape(IS);
				}
			}
			foreach (Shape Shape in Document.Shapes)
			{
				if (Shape.Type == Microsoft.Office.Core.MsoShapeType.msoTextBox)
				{
					foreach (InlineShape IS in Shape.TextFrame.TextRange.InlineShapes)
					{
						if (IS.Type == WdInlineShapeType.wdInlineShapeOLEControlObject)
						{
							yield return new FormFieldElementInlineShape(IS);
						}
					}
				}
				if (Shape.Type == Microsoft.Office.Core.MsoShapeType.msoOLEControlObject)
				{
					yield return new FormFieldElementShape(Document, Shape, FormFieldElementType.ActiveX);
				}
			}

		}

		public static ActiveXControl GetActiveXBaseControl(OLEFormat OLE, bool Inlined, float FontSize, CheckBoxStyle CheckBoxStyle)
		{
			ActiveXControl AC;
			// Any other class type throws NotSupportedException.
			switch (OLE.ClassType)
			{
				case "Forms.CheckBox.1":
					AC = new ActiveXCheckBox(OLE, Inlined, CheckBoxStyle);
					break;
				case "Forms.TextBox.1":
					AC = new ActiveXTextBox(OLE, Inlined, FontSize);
					break;
				case "Forms.OptionButton.1":
					AC = new ActiveXRadioButton(OLE, Inlined);
					// Registers the button with the group helper that Collect may append at the
					// end.
					ActiveXRadioButtonGroupsHelper.Instance.AddRadioButton(AC as ActiveXRadioButton);
					MustAddRadioButtonGroupHelper = true;
					break;
				case "Forms.ComboBox.1":
					AC = new ActiveXComboBox(OLE, Inlined);
					break;
				case "Forms.ListBox.1":
					AC = new ActiveXListBox(OLE, Inlined);
					break;
				default:
					throw new NotSupportedException(OLE.ClassType);
			}
			return AC;
		}
	}
}
