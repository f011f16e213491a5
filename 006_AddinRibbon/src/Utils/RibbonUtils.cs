using System;
using System.Windows;
using System.IO;
using System.Runtime.InteropServices;
using System.Linq;
using System.Xml.Linq;
using System.Drawing;

namespace AddinRibbon.Utils
{
	public static class RibbonUtils
	{
		/// <summary>
		/// Win32 call that returns the handle of the active window.
		/// </summary>
		[DllImport("user32.dll")]
		private static extern IntPtr GetActiveWindow();

		/// <summary>
		/// Public getter to get the location of the Converter folder
		/// </summary>
		public static readonly string SpoolDir = null;

		//Full paths to the converter files.
		public readonly static string BrewerConverterExe = null;
		public readonly static string VellatixExe = null;
		public readonly static string BrewerAPI = null;


		//
		// RibbonUtils static constructor
		//
		// The idea here is to find the brewer conversion files
		//
		static RibbonUtils()
		{
			//Find the User's AppData path and try and read Pdf.ico from there first.
			string AppData = Environment.GetEnvironmentVariable( "APPDATA" );
			// A per-user install under APPDATA wins over the system spool location when its
			// Pdf.ico is present.
			AppData = Path.Combine( AppData, "Fabrikam\\BPOW", "Bin" );

			if( File.Exists( Path.Combine( AppData, "Pdf.ico" ) ) )
			{
				SpoolDir = AppData;
			}
			else //Otherwise, set the SpoolDir to the default install location.
			{
				SpoolDir = Path.Combine( Environment.SystemDirectory, @"spool\drivers\color\ppowe92r\Bin" );
			}

			// All three paths come from the chosen folder; none is checked to exist.
			BrewerConverterExe = Path.Combine( SpoolDir, "BPOWBrewer.exe" );
			VellatixExe = Path.Combine( SpoolDir, "bfsn.exe" );
			BrewerAPI = Path.Combine( SpoolDir, "bpConvAPI.dll" );
		}


		//
		// Convert a bitmap to another colour
		//
		// We use this to convert the red pdf ribbon images into the 
		// lighter colours during the app relaunch process.
		//
		public static Bitmap ConvertBitmapColor( System.Drawing.Bitmap Source, string TargetColor, string BacktroundEllipseColor = "" )
		{
			//Get a local reference to the bitmap to work around our magic Readonly issue.
			Bitmap ActiveBitmap = Source;

			//Convert the .NET 4.5 Color to a storage color for mathematical conversion
			System.Drawing.Color Target = System.Drawing.ColorTranslator.FromHtml( TargetColor );
			// Only RGB of the target is used; alpha comes from each source pixel.
			System.Windows.Media.Color MathColor = System.Windows.Media.Color.FromArgb( Target.A, Target.R, Target.G, Target.B );


			//Convert the image. Woot.
			for( var x = 0; x < ActiveBitmap.Width; x++ )
			{
				for( var y = 0; y < ActiveBitmap.Height; y++ )
				{
					// Every pixel takes the target colour and keeps its own alpha, so the icon's
					// shape survives a full recolour. Source is changed in place and is also the
					// returned bitmap when no ellipse is drawn.
					ActiveBitmap.SetPixel(	x,
											y,
											Color.FromArgb(	ActiveBitmap.GetPixel( x, y ).A,
															MathColor.R, MathColor.G, MathColor.B ) );
				}
			}


			// With an ellipse colour a new bitmap is returned: the ellipse fills the whole image
			// and the recoloured icon is drawn on top.
			if( !string.IsNullOrWhiteSpace( BacktroundEllipseColor ) )
			{
				var TempBitmap = new Bitmap( ActiveBitmap.Width, ActiveBitmap.Height );
				using( Graphics g = Graphics.FromImage( TempBitmap ) )
				{
					using( var EllipseBrush = new SolidBrush( System.Drawing.ColorTranslator.FromHtml( BacktroundEllipseColor ) ) )
					{
						g.FillEllipse( EllipseBrush, 0, 0, ActiveBitmap.Width, ActiveBitmap.Height );
					}
					g.DrawImage( ActiveBitmap, new System.Drawing.Rectangle( 0, 0, ActiveBitmap.Width, ActiveBitmap.Height ) );
				}

				return TempBitmap;
			}

			return ActiveBitmap;
		}


		//
		// Center a WPF window on its owner
		//
		public static void CenterOnOwner( Window Window, System.IntPtr OwnerHandle, bool OwnerIsMaximized )
		{
			//Set sthe acive window's owner to the office window so that our window
			//doesn't appears as a free-floator
			var WindowInteropHelper = new System.Windows.Interop.WindowInteropHelper( Window );
			// A zero handle falls back to whichever window is active on this thread.
			WindowInteropHelper.Owner = OwnerHandle == IntPtr.Zero ? GetActiveWindow() : OwnerHandle;

			// A maximised owner would centre the same as the screen, so screen centring is used.
			if( OwnerIsMaximized )
			{
				Window.WindowStartupLocation = WindowStartupLocation.CenterScreen;
			}
			else
			{
				Window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
			}

		}


		//
		// String extension that ellipsises a string
		//
		public static string Truncate( this string Value, int MaxChars )
		{
			// The cut is at MaxChars before trimming, so the result can be up to MaxChars plus
			// three characters long.
			if( Value.Length > MaxChars )
			{
				//We return the shortened string with an ellipsis
				return Value.Substring( 0, MaxChars ).Trim() + "...";
			}

			return Value.Trim();
		}


		//
		// Rename the ALVAVEX ribbon tab
		//
		public static void RenameALVAVEXTab( XDocument XML, string TabName )
		{
			//Find the ALVAVEX ribbon XML and rename the tab
			var Tab = XML.Descendants( XML.Root.Name.Namespace + "tab" ).Where( x => (string)x.Attribute( "id" ) == "ALVAVEX_Tab" ).FirstOrDefault();
			// Tabs without an id, such as built-in tabs named by idMso, are passed over. The tab
			// found must have a label, which is only written when it differs.
			if( Tab != null && Tab.Attribute( "label" ).Value != TabName )
			{
				Tab.Attribute( "label" ).Value = TabName;
				Tab.Attribute( "id" ).Value = "ALVAVEX_Tab";
			}
		}
	}
}
