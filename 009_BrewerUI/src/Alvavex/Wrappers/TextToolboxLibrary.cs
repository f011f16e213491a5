/*
 * Wraps a second native library in the same way as the other wrapper. TextToolboxLibrary loads it
 * once through Instance and calls five resolved exports as StdCall delegates. TextToolboxJob owns
 * one job handle created on that shared instance. A job is created in the constructor, configured
 * through SetProperty, run with Execute or ExecuteNoThrow, and read with GetProperty. It is
 * released by Dispose, or otherwise by the finalizer. Job methods throw on a nonzero status,
 * except ExecuteNoThrow and GetProperty, which pass the library's result through.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using System.Reflection;

namespace Alvavex.Wrappers
{
	public class TextToolboxJob : IDisposable
	{
		/// <summary>
		/// Set only after a successful free, so Dispose and the finalizer do not free the handle
		/// twice.
		/// </summary>
		private bool Disposed = false;

		private TextToolboxLibrary Library = null;

		private IntPtr Handle = IntPtr.Zero;

		public TextToolboxJob()
		{
			// Creating a job forces the shared library to load, so a failed load surfaces here as
			// DllNotFoundException.
			Library = TextToolboxLibrary.Instance;

			if (Library.CreateJob(ref Handle) != 0)
				throw new Exception(ala.bat.wx());

			// A zero status that still leaves no handle is also treated as a failure.
			if (Handle == IntPtr.Zero)
				throw new Exception(ala.bat.wY());
		}

		/// <summary>
		/// The finalizer frees a nonzero handle directly and ignores the status, so it never throws.
		/// </summary>
		~TextToolboxJob()
		{
			// Handle can be zero when the constructor threw after CreateJob failed, so it is
			// checked before freeing.
			if ((!Disposed) && (Library != null) && (Handle != IntPtr.Zero))
				Library.FreeJob(ref Handle);
		}

		public void Dispose()
		{
			if ((!Disposed) && (Library != null))
			{
				// If freeing fails, the exception leaves Disposed false and the finalizer still
				// registered, so a later Dispose or the finalizer tries to free again.
				if (Library.FreeJob(ref Handle) != 0)
					throw new Exception(ala.bat.Xf());


				Handle = IntPtr.Zero;

				Disposed = true;

				GC.SuppressFinalize(this);
			}
		}

		/// <summary>
		/// Returns the native status for the caller to inspect instead of throwing.
		/// </summary>
		public uint ExecuteNoThrow()
		{
			return Library.Execute(Handle);
		}

		public void Execute()
		{
			uint Result = Library.Execute(Handle);

			if (Result != 0)
			{
				// The message is the format string ala.bat.XG() with the status as its only
				// argument.
				throw new Exception(String.Format(ala.bat.XG(), Result));
			}
		}
	
		public void SetProperty(TextToolboxProperty Name, string Value)
		{
			SetProperty(Name.ToString(), Value);
		}

		/// <summary>
		/// Joins the ToString text of both names with the separator from ala.bat.DS().
		/// </summary>
		public void SetProperty(TextToolboxProperty Name1, TextToolboxProperty Name2, string Value)
		{
			SetProperty(Name1.ToString() + ala.bat.DS() + Name2.ToString(), Value);
		}

		public void SetProperty(string Name, string Value)
		{
			uint Result = Library.SetProperty(Handle, Name, Value);

			if (Result != 0)
			{
				// The format receives the name, the value and the status, in that order.
				throw new Exception(String.Format(ala.bat.Xg(), Name, Value, Result));
			}
		}

		public string GetProperty(TextToolboxProperty Name)
		{
			return GetProperty(Name.ToString());
		}

		public string GetProperty(TextToolboxProperty Name1, TextToolboxProperty Name2)
		{
			return GetProperty(Name1.ToString() + ala.bat.DS() + Name2.ToString());
		}

		public string GetProperty(string Name)
		{
			// Never throws on a native failure: the library returns ala.bat.I() text for any
			// status other than 0 and 47.
			return Library.GetProperty(Handle, Name);
		}
	}

	public class TextToolboxLibrary
	{
		/// <summary>
		/// Shared by every TextToolboxJob and created on the first access to Instance.
		/// </summary>
		private static TextToolboxLibrary LibraryInstance = null;

		public static TextToolboxLibrary Instance
		{
			get
			{
				if (LibraryInstance == null)
				{
					string Suffix = ala.bat.I();
					string DebugFileName = Path.GetFileName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path));
					int UnderscorePosition = DebugFileName.IndexOf('_');

					// An underscore at index 0 is ignored. "Tool_d.dll" gives Substring(4, 2),
					// which is "_d", keeping the underscore and stopping before the dot.
					if (UnderscorePosition > 0)
						Suffix = DebugFileName.Substring(UnderscorePosition, DebugFileName.IndexOf('.', UnderscorePosition) - UnderscorePosition);

					LibraryInstance = new TextToolboxLibrary(Suffix);
				}

				return LibraryInstance;
			}
		}

		private IntPtr LibraryHandle = IntPtr.Zero;
		private IntPtr FunctionJobCreate = IntPtr.Zero;
		private IntPtr FunctionJobFree = IntPtr.Zero;
		private IntPtr FunctionJobGetProperty = IntPtr.Zero;
		private IntPtr FunctionJobSetProperty = IntPtr.Zero;
		private IntPtr FunctionJobExecute = IntPtr.Zero;


		[DllImport("kernel32.dll", EntryPoint = "LoadLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		static extern IntPtr LoadLibrary(string name);

		[DllImport("kernel32.dll", EntryPoint = "FreeLibrary", CharSet = CharSet.Auto, SetLastError = true)]
		static extern bool FreeLibrary(IntPtr hModule);

		[DllImport("kernel32.dll", EntryPoint = "GetProcAddress", CharSet = CharSet.Ansi, SetLastError = true)]
		static extern IntPtr GetProcAddress(IntPtr hModule, string name);


		private TextToolboxLibrary(string Suffix = "")
		{
			// Same naming pattern as the other wrapper, with ala.bat.XH() as the prefix.
			string LibararyFilename = ala.bat.XH() + (Environment.Is64BitProcess ? ala.bat.cY() : ala.bat.cy()) + Suffix + ala.bat.cZ();

			LibraryHandle = LoadLibrary(LibararyFilename);

			if (LibraryHandle == IntPtr.Zero)
			{
				throw new DllNotFoundException(LibararyFilename);
			}

			FunctionJobCreate = GetProcAddress(LibraryHandle, ala.bat.Xh());
			FunctionJobFree = GetProcAddress(LibraryHandle, ala.bat.XI());
			FunctionJobGetProperty = GetProcAddress(LibraryHandle, ala.bat.Xi());
			FunctionJobSetProperty = GetProcAddress(LibraryHandle, ala.bat.XJ());
			FunctionJobExecute = GetProcAddress(LibraryHandle, ala.bat.Xj());
		}

		~TextToolboxLibrary()
		{
			FreeLibrary(LibraryHandle);
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint CreateDelegate(ref IntPtr JobHandle);
		public uint CreateJob(ref IntPtr JobHandle)
		{
			return Marshal.GetDelegateForFunctionPointer<CreateDelegate>(FunctionJobCreate)(ref JobHandle);
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint FreeDelegate(ref IntPtr JobHandle);
		public uint FreeJob(ref IntPtr JobHandle)
		{
			return Marshal.GetDelegateForFunctionPointer<FreeDelegate>(FunctionJobFree)(ref JobHandle);
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint GetPropertyDelegate(IntPtr JobHandle, [MarshalAs(UnmanagedType.LPWStr)] string Name, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder Value, ref UIntPtr MaxLength);
		/// <summary>
		/// Returns text rather than a status. Status 0 gives the buffer, 47 retries with the
		/// written-back length plus one, and any other status gives ala.bat.I().
		/// </summary>
		public string GetProperty(IntPtr JobHandle, string Name, int MaxCapacity = 1024)
		{
			StringBuilder Value = new StringBuilder(MaxCapacity);
			UIntPtr MaxLength = (UIntPtr)Value.Capacity;
			uint Result = Marshal.GetDelegateForFunctionPointer<GetPropertyDelegate>(FunctionJobGetProperty)(JobHandle, Name, Value, ref MaxLength);

			switch (Result)
			{
				case 0:
					return Value.ToString();

				case 47:
					return GetProperty(JobHandle, Name, (int)MaxLength + 1);

				default:
					return ala.bat.I();
			}			
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint SetPropertyDelegate(IntPtr JobHandle, [MarshalAs(UnmanagedType.LPWStr)] string Name, [MarshalAs(UnmanagedType.LPWStr)] string Value, UIntPtr Size);
		public uint SetProperty(IntPtr JobHandle, string Name, string Value)
		{
			// The size is Value.Length in UTF-16 chars. A null Value throws before the native
			// call.
			return Marshal.GetDelegateForFunctionPointer<SetPropertyDelegate>(FunctionJobSetProperty)(JobHandle, Name, Value, (UIntPtr)Value.Length);
		}

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint ExecuteDelegate(IntPtr JobHandle);
		public uint Execute(IntPtr JobHandle)
		{
			return Marshal.GetDelegateForFunctionPointer<ExecuteDelegate>(FunctionJobExecute)(JobHandle);
		}
	}
}
