using System;
using System.Drawing;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media.Imaging;
using App.Strings;

namespace AddinRibbon.Native
{

	/// <summary>Converter to create a BitmapImage instance of a <see cref="Bitmap"/> instance</summary>
	internal static class BitmapConverter
	{
		/// <summary>Converts the <see cref="Bitmap"/> <paramref name="Instance"/> to a BitmapImage</summary>
		/// <param name="Instance">Bitmap instance to convert</param>
		/// <returns>The converted <see cref="BitmapImage"/> instance</returns>
		internal static BitmapImage ToBitmapImage(Bitmap Instance)
		{
			BitmapImage Converted = new BitmapImage();
			using (MemoryStream Buffering = new MemoryStream())
			{
				// Saving as PNG keeps transparency when the GDI+ bitmap is turned into a WPF
				// image.
				Instance.Save(Buffering, System.Drawing.Imaging.ImageFormat.Png);
				// The stream is rewound so that BitmapImage decodes from the start of the written
				// data.
				Buffering.Position = 0;
				Converted.BeginInit();
				Converted.StreamSource = Buffering;
				// OnLoad decodes everything inside EndInit, which lets the stream be disposed when
				// the using block ends.
				Converted.CacheOption = BitmapCacheOption.OnLoad;
				Converted.EndInit();
				// Freezing makes the image read-only, so it can be used from other threads and
				// shared between controls.
				Converted.Freeze();
			}
			return Converted;
		}
	}

	/// <summary>Flow panel that can suppress mouse wheel messages</summary>
	internal class WheelFilterPanel : System.Windows.Forms.FlowLayoutPanel
	{
		/// <summary>Whether mouse wheel messages are dropped</summary>
		private bool IgnoreScrollEvent;

		/// <summary>Gets whether mouse wheel messages are dropped</summary>
		public bool GetSuppressWheel()
		{
			return IgnoreScrollEvent;
		}
		/// <summary>Sets whether mouse wheel messages are dropped</summary>
		public void SetSuppressWheel(bool Value)
		{
			IgnoreScrollEvent = Value;
		}


		/// <summary>Drops mouse wheel messages while suppression is on</summary>
		/// <param name="Message">The window message</param>
		protected override void WndProc(ref System.Windows.Forms.Message Message)
		{
			// Returning without calling the base skips all default wheel handling, so the panel
			// does not scroll while suppression is on.
			if (GetSuppressWheel() && Message.Msg == 0x020A) // WM_MOUSEWHEEL
			{
				return;
			}
			base.WndProc(ref Message);
		}
	}

	/// <summary>Wraps SHGetKnownFolderPath and provides an alternative when it fails</summary>
	internal static class KnownFolders
	{
		/// <summary>Known folder path via WIN32 call</summary>
		[DllImport("shell32.dll", CharSet = CharSet.Unicode)]
		static extern int SHGetKnownFolderPath([MarshalAs(UnmanagedType.LPStruct)] Guid rfid, uint dwFlags, IntPtr hToken, out nint pszPath);

        /// <summary>Known folder path via WIN32 call, or a folder below the user profile if that fails</summary>
        public static string GetKnownFolderPath()
        {
            // A nonzero HRESULT or a null pointer both lead to the fallback folder under the user
            // profile, so callers always receive a path.
            if (SHGetKnownFolderPath(new Guid(StringTable.Text177()), 0, IntPtr.Zero, out nint pszPath) != 0 || pszPath == IntPtr.Zero)
            {
                return System.IO.Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.UserProfile), StringTable.Text178());
            }
            try
            {
                return Marshal.PtrToStringUni(pszPath);
            }
            finally
            {
                // The shell allocates the string with the COM allocator, so it is freed here once
                // it has been copied into a managed string.
                Marshal.FreeCoTaskMem(pszPath);
            }
        }
    }

    /// <summary>Shared string values</summary>
    internal static class StringConstants
	{
		/// <summary>First shared value</summary>
		public static readonly string FirstValue = StringTable.Text179();
		/// <summary>Second shared value</summary>
		public static readonly string SecondValue = StringTable.Text180();
	}
}
