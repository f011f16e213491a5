using System;
using System.Windows.Forms;

namespace AddinRibbon.Native
{
	/// <summary>
	/// Wraps a raw window handle so it can be used as a Windows Forms owner.
	/// </summary>
	internal class WindowHandleWrapper : IWin32Window
	{
		private readonly IntPtr _Handle;

		private WindowHandleWrapper( IntPtr Handle )
		{
			_Handle = Handle;
		}

		public IntPtr Handle
		{
			get { return _Handle; }
		}

		/// <summary>
		/// For handles passed as 32-bit integers, as office object models often do.
		/// </summary>
		public static WindowHandleWrapper FromIntHandle( int Handle )
		{
			return new WindowHandleWrapper( new IntPtr( Handle ) );
		}

		public static WindowHandleWrapper FromNativeHandle( IntPtr Handle )
		{
			return new WindowHandleWrapper( Handle );
		}
	}
}
