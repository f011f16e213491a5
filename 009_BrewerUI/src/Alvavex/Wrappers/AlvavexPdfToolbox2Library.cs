/*
 * Loads a native library and exposes its exports as methods. The file name is built from ala.bat
 * strings, the process bitness and a suffix taken from the executing assembly's name. The lazily
 * created Instance loads the library once, and its constructor resolves eight entry points with
 * GetProcAddress and keeps them in fields. Each public method turns one stored pointer into a
 * StdCall delegate and calls it. The IntPtr job handle that createJob writes is the one the other
 * job methods take. The finalizer unloads the library.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Reflection;

namespace Alvavex.Wrappers
{
	public class AlvavexPdfToolbox2Library
	{
		/// <summary>
		/// Stays null until Instance first runs; after that every call returns the same object.
		/// </summary>
		private static AlvavexPdfToolbox2Library LibraryInstance = null;

		public static AlvavexPdfToolbox2Library Instance
		{
			get
			{
				if (LibraryInstance == null)
				{
					// Default suffix, kept when the assembly name has no underscore past its first
					// character.
					string Suffix = ala.bat.I();
					string AssemblyName = Assembly.GetExecutingAssembly().GetName().Name + ala.bat.cZ();

					int FirstIndex = AssemblyName.IndexOf('_');

					// An underscore at index 0 is ignored. Otherwise the suffix runs from the
					// underscore (included) to the next dot: "App_d.Core" gives IndexOf('_') = 3
					// and IndexOf('.', 3) = 5, so Substring(3, 2) is "_d".
					if (FirstIndex > 0)
						Suffix = AssemblyName.Substring(FirstIndex, AssemblyName.IndexOf('.', FirstIndex) - FirstIndex);

					LibraryInstance = new AlvavexPdfToolbox2Library(Suffix);
					// The constructor uses the suffix only to build the file name, so it is stored
					// here for readers of Suffix.
					LibraryInstance.Suffix = Suffix;
				}

				return LibraryInstance;
			}
		}

		public string Suffix
		{
			get { return suffix_; }
			internal set { suffix_ = value; }
		}
		

		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		static extern IntPtr LoadLibrary(string name);

		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern IntPtr GetProcAddress(IntPtr hModule, string name);


		/// <summary>
		/// Module handle from LoadLibrary. Each function pointer field below stays IntPtr.Zero if
		/// GetProcAddress cannot find its export.
		/// </summary>
		private IntPtr dllHandle_ = IntPtr.Zero;
		private IntPtr functionGetVersion_ = IntPtr.Zero;
		private IntPtr functionGetVersionText_ = IntPtr.Zero;
		private IntPtr functionExecute_ = IntPtr.Zero;
		private IntPtr functionJobCreate_ = IntPtr.Zero;
		private IntPtr functionJobFree_ = IntPtr.Zero;
		private IntPtr functionGetProperty_ = IntPtr.Zero;
		private IntPtr functionSetProperty_ = IntPtr.Zero;
		private IntPtr functionJobGetError_ = IntPtr.Zero;

		private string suffix_ = "";

		private AlvavexPdfToolbox2Library(string librarySuffix = "")
		{
			// The file name is ala.bat.Xa(), then a part chosen by process bitness, then the
			// suffix, then ala.bat.cZ().
			string dllName = ala.bat.Xa();

			if (Environment.Is64BitProcess)
				dllName += ala.bat.cY();
			else
				dllName += ala.bat.cy();

			dllName += librarySuffix;

			dllName += ala.bat.cZ();

			dllHandle_ = LoadLibrary(dllName);

			// A failed load throws with the attempted file name before Instance assigns its field,
			// so LibraryInstance stays null and the next access tries to load again.
			if (dllHandle_ == IntPtr.Zero)
			{
				throw new System.DllNotFoundException(dllName);
			}

			functionExecute_ = GetProcAddress(dllHandle_, ala.bat.XB());
			functionGetProperty_ = GetProcAddress(dllHandle_, ala.bat.Xb());
			functionSetProperty_ = GetProcAddress(dllHandle_, ala.bat.XC());
			functionGetVersion_ = GetProcAddress(dllHandle_, ala.bat.Xc());
			functionGetVersionText_ = GetProcAddress(dllHandle_, ala.bat.XD());
			functionJobCreate_ = GetProcAddress(dllHandle_, ala.bat.Xd());
			functionJobFree_ = GetProcAddress(dllHandle_, ala.bat.XE());
			functionJobGetError_ = GetProcAddress(dllHandle_, ala.bat.Xe());
		}

		~AlvavexPdfToolbox2Library()
		{
			// Frees only a handle that was actually loaded.
			if (dllHandle_ != IntPtr.Zero)
			{
				FreeLibrary(dllHandle_);
			}
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint executeDel(System.IntPtr ptr);
		/// <summary>
		/// Returns the native status unchanged; no check is made here.
		/// </summary>
		public uint execute(System.IntPtr job)
		{
			return Marshal.GetDelegateForFunctionPointer<executeDel>(functionExecute_)(job);
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint setJobPropertyDel(System.IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value, UIntPtr size);
		public uint setProperty(System.IntPtr job, string key, string value)
		{
			// The size is the value's length in UTF-16 chars, without a terminator. A null value
			// throws NullReferenceException before the native call.
			return Marshal.GetDelegateForFunctionPointer<setJobPropertyDel>(functionSetProperty_)(job, key, value, (UIntPtr)value.Length);
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint getJobPropertyDel(System.IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, ref UIntPtr maxLength);
		/// <summary>
		/// Fills a buffer of defaultCapacity chars and passes its capacity through length. Status 0
		/// copies the buffer into prop. Status 47 retries with the length the call wrote back plus
		/// one, so 3000 becomes 3001. Any other status leaves prop as ala.bat.I() and is returned.
		/// </summary>
		public uint getProperty(System.IntPtr job, string path, out string prop, int defaultCapacity = 1024)
		{
			prop = ala.bat.I();
			StringBuilder stringBuild = new StringBuilder(defaultCapacity);
			UIntPtr length = (UIntPtr)stringBuild.Capacity;

			uint result = Marshal.GetDelegateForFunctionPointer<getJobPropertyDel>(functionGetProperty_)(job, path, stringBuild, ref length);

			switch (result)
			{
				case 0:
					prop = stringBuild.ToString();
					break;

				case 47:
					return getProperty(job, path, out prop, (int)length + 1);
			}

			return result;
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint getErrorTextDel(System.IntPtr ptr, [MarshalAs(UnmanagedType.LPStr)] StringBuilder value, ref UIntPtr maxLength);
		/// <summary>
		/// Uses the same buffer and retry scheme as getProperty, but no path is passed and the text
		/// comes back as an ANSI string.
		/// </summary>
		public uint getErrorText(System.IntPtr job, out string prop, int defaultCapacity = 1024)
		{
			prop = ala.bat.I();
			StringBuilder stringBuild = new StringBuilder(defaultCapacity);
			UIntPtr length = (UIntPtr)stringBuild.Capacity;

			uint result = Marshal.GetDelegateForFunctionPointer<getErrorTextDel>(functionJobGetError_)(job, stringBuild, ref length);

			switch (result)
			{
				case 0:
					prop = stringBuild.ToString();
					break;

				case 47:
					return getErrorText(job, out prop, (int)length + 1);
			}

			return result;
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint createJobDel(ref System.IntPtr ptr);
		/// <summary>
		/// The native call writes the new job handle through the ref argument.
		/// </summary>
		public uint createJob(ref System.IntPtr ptr)
		{
			return Marshal.GetDelegateForFunctionPointer<createJobDel>(functionJobCreate_)(ref ptr);
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint freeJobDel(ref System.IntPtr ptr);
		/// <summary>
		/// Passed by ref so the native side can update the caller's handle variable.
		/// </summary>
		public uint freeJob(ref System.IntPtr ptr)
		{
			return Marshal.GetDelegateForFunctionPointer<freeJobDel>(functionJobFree_)(ref ptr);
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint setGetVersionDel();
		public uint getVersion()
		{
			return Marshal.GetDelegateForFunctionPointer<setGetVersionDel>(functionGetVersion_)();
		}


		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint getVersionTextDel([MarshalAs(UnmanagedType.LPStr)] StringBuilder value, UIntPtr maxLength);
		/// <summary>
		/// Uses a fixed 1000-char ANSI buffer. The status from the native call is discarded and the
		/// buffer text is returned as is.
		/// </summary>
		public string getVersionText()
		{
			getVersionTextDel getVersionText = Marshal.GetDelegateForFunctionPointer<getVersionTextDel>(functionGetVersionText_);
			StringBuilder stringBuild = new StringBuilder(1000);
			uint maxLength = (uint)stringBuild.Capacity;
			getVersionText(stringBuild, (UIntPtr)maxLength);
			
			return stringBuild.ToString();
		}
	}
}
