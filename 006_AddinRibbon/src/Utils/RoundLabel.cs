/*
 * Paints a label as a rounded rectangle filled in RoundBackColor, with its text on top. OnPaint
 * fills and strokes the path from GetRoundRectPath over ClientRectangle, then redraws Text.
 */
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace AddinRibbon.Utils
{
	/// <summary>
	/// A label with rounded corners
	/// </summary>
	public class RoundLabel : Label
	{
		private Color _RoundBackColor;

		[Browsable(true)]
		public Color RoundBackColor
		{
			get { return _RoundBackColor; }
			set { _RoundBackColor = value; }
		}

		[Browsable(true)]
		public int CornerRadius
		{
			get { return _CornerRadius; }
			set { _CornerRadius = value; }
		}

		private int _CornerRadius = 15;

		//
		// Constructor
		//
		public RoundLabel()
		{
			DoubleBuffered = true;
		}


		//
		// OnPaint Override
		//
		protected override void OnPaint( PaintEventArgs e )
		{
			// The base Label paints its text here, but the fill below covers it, which is why the
			// text is drawn again at the end.
			base.OnPaint( e );

			using ( GraphicsPath roundRectPath = GetRoundRectPath( ClientRectangle ) )
			{
				e.Graphics.SmoothingMode = SmoothingMode.AntiAlias;

				using ( SolidBrush outlineBrush = new SolidBrush( RoundBackColor ) )
				{
					e.Graphics.FillPath( outlineBrush, roundRectPath );
				}

				using ( Pen outlinePen = new Pen( RoundBackColor, 1 ) )
				{
					e.Graphics.DrawPath( outlinePen, roundRectPath );
				}

				TextRenderer.DrawText( e.Graphics, Text, Font, ClientRectangle, ForeColor );
			}
		}

		//
		// GetRoundRectPath
		//
		// Gets the round path for drawing a rounded rectangle.
		//
		private GraphicsPath GetRoundRectPath( Rectangle r )
		{
			// Pulls the right and bottom arcs in one pixel so the 1-pixel outline stays inside the
			// client area: with Width 100 and CornerRadius 15, the top-right arc box spans x 84 to
			// 99, the last column.
			int fudge = 1;

			GraphicsPath roundRect = new GraphicsPath();
			// CornerRadius sizes each arc's bounding box, so the visible corner radius is half of
			// it.
			roundRect.AddArc( r.X,  r.Y,  CornerRadius, CornerRadius, 180, 90 );
			roundRect.AddArc( r.X + r.Width - CornerRadius - fudge, r.Y,  CornerRadius, CornerRadius,   270, 90 );
			roundRect.AddArc( r.X + r.Width - CornerRadius - fudge, r.Y + r.Height - CornerRadius - fudge, CornerRadius, CornerRadius,     0, 90 );
			roundRect.AddArc( r.X, r.Y + r.Height - CornerRadius - fudge, CornerRadius, CornerRadius,    90, 90 );
			roundRect.CloseAllFigures();
			return roundRect;
		}

	}
}
