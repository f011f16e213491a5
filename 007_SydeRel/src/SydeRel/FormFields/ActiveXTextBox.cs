/*
 * Turns an ActiveX text box embedded in a Word document into a JSON description of a PDF form
 * field. The Rect properties enlarge the control's bounds by one unit on each side when it is
 * inlined. GetPDFRepresentation reads the control's settings through OLEObj, such as alignment,
 * multiline, autosize, colors, border, password character and maximum length, and gathers them
 * into one field object. Inside that field it nests a rectangle inset by one unit.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using Mtf = ma;
using SimpleJSON;
using Word = Microsoft.Office.Interop.Word;
using System.Linq;

namespace SydeRel.FormFields
{
	/// <summary>
	/// FormFields only make sense inlined. Trying to use a floating ActiveXFormField
	/// messes up the whole Word document in subtle ways. Always use the Inlined option.
	/// </summary>
	internal class ActiveXTextBox : ActiveXControl
	{
		public ActiveXTextBox (Word.OLEFormat OLE, bool Inlined, float FontSize) : base (OLE, Inlined)
		{
			DefaultFontSize = FontSize;
		}

		/// <summary>
		/// When inlined, the bounds grow by one unit on each side. For example, Top 100 gives
		/// RectTop 99, and RectHeight adds 2 so the bottom edge also moves out by one.
		/// </summary>
		public override float RectTop
		{
			get
			{
				if (Inlined) return Top - 1;
				else return Top;
			}
		}

		public override float RectLeft
		{
			get
			{
				if (Inlined) return Left - 1;
				else return Left;
			}
		}

		public override float RectWidth
		{
			get
			{
				if (Inlined) return Width + 2;
				else return Width;
			}
		}

		public override float RectHeight
		{
			get
			{
				if (Inlined) return Height + 2;
				else return Height;
			}
		}

		public float DefaultFontSize {get;}


		public override List <JSONObject> GetPDFRepresentation ()
		{
			var result = new List <JSONObject> ();

			// Some additional rectangle with borders just to show that it's Inlined
			JSONObject additionalRectangle = new JSONObject ();
			additionalRectangle.Add (Mtf.sa.CN (), Page);
			additionalRectangle.Add (Mtf.sa.ko (), Mtf.sa.dT ());
			// Inset by one unit on each side, the reverse of the Rect properties: Left 10 and
			// Width 50 give 11 and 48.
			additionalRectangle.Add (Mtf.sa.fI (), new JSONArray () {Left + 1, Top + 1, Width - 2, Height - 2});
			// End of some AdditionalRectangle
			
			bool isMulitline = OLEObj.Multiline;
			// Rounding before the comparison on the next line means a size of 10.9 counts as 11.
			float fontSize = (float) Math.Round((float) OLEObj.Font.Size, 0); // seems to be a bit different from word, need to receive these explicit
			var isDefaultSize = fontSize == DefaultFontSize;
			
			var flags = new JSONArray ();
			if (OLEObj.VerticalAlignment == 0)
				flags.Add (Mtf.sa.ly ());
			
			if (isMulitline)
				flags.Add (Mtf.sa.lZ ());
			
			if (OLEObj.AutoSize == true)
				flags.Add (Mtf.sa.MA ());

			JSONObject field = new JSONObject ();
			field.Add (Mtf.sa.bB (), Mtf.sa.Cm ());
			field.Add (Mtf.sa.kp (), AlternativeText);
			field.Add (Mtf.sa.Ge (), OLEObj.Value);
			field.Add (Mtf.sa.Ma (), OLEObj.Font.Value);
			// A single-line box at the default size gets 0. With a default of 10, a font of 10
			// gives 0 and a font of 12 gives 12; a multiline box always gets its real size.
			field.Add (Mtf.sa.fv (), isMulitline || !isDefaultSize ? fontSize : 0);
			field.Add (Mtf.sa.lQ (), flags);
			// Only horizontal alignment values 2 and 3 add an alignment entry; any other value
			// leaves it out.
			if (OLEObj.HorizontalAlignment == 2)
			{
				field.Add (Mtf.sa.Mb (), Mtf.sa.MC ());
			}
			else if (OLEObj.HorizontalAlignment == 3)
			{
				field.Add (Mtf.sa.Mb (), Mtf.sa.Mc ());
			}
			if (OLEObj.BackStyle == 1)
			{
				var color = ColorTranslator.FromOle (OLEObj.BackColor);
				field.Add (Mtf.sa.Me (), ColorConverterExtensions.ToPDFString (color));
			}
			// The border entries are written only when BorderStyle is 1, with the width fixed at
			// 1.
			if (OLEObj.BorderStyle == 1)
			{
				field.Add (Mtf.sa.MG (), 1);
				var borderColor = ColorTranslator.FromOle (OLEObj.BorderColor);
				field.Add (Mtf.sa.Mg (), ColorConverterExtensions.ToPDFString (borderColor));
			}
			field.Add (Mtf.sa.jN (), OLEObj.PasswordChar);

			// The inset rectangle is nested inside the field rather than added to result, so the
			// list holds exactly one object.
			field.Add (Mtf.sa.GF (), new JSONArray () { additionalRectangle });
			// A MaxLength of 0 adds no entry.
			if (OLEObj.MaxLength != 0)
				field.Add (Mtf.sa.Mh (), OLEObj.MaxLength);
			
			result.Add (field);
			return result;
		}


	}
}
