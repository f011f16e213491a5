using System;
using System.IO;
using System.Text;
using System.Runtime.InteropServices;
using Resources;



namespace App.PrintService
{
	// wrapper for the native brewer library
	internal class PdfBrewerNative
	{
		#region Class variables
		// ---- internal variables ----
		private IntPtr		hDLL			   = IntPtr.Zero;
		private IntPtr		auxProc1		   = IntPtr.Zero;
		private IntPtr		createJobProc	   = IntPtr.Zero;
		private IntPtr		freeJobProc		   = IntPtr.Zero;
		private IntPtr		startJobProc	   = IntPtr.Zero;
		private IntPtr		printJobProc	   = IntPtr.Zero;
		private IntPtr		waitJobProc		   = IntPtr.Zero;
		private IntPtr		waitStartJobProc   = IntPtr.Zero;
		private IntPtr		setPropertyProc	   = IntPtr.Zero;
		private IntPtr		getPropertyProc	   = IntPtr.Zero;
		private IntPtr		auxProc2		   = IntPtr.Zero;
		private IntPtr		auxProc3		   = IntPtr.Zero;
		private IntPtr		getErrorTextProc   = IntPtr.Zero;
		private IntPtr		getErrorProc	   = IntPtr.Zero;
		private IntPtr		getPrinterNameProc = IntPtr.Zero;
		private IntPtr		setPaperSizeProc   = IntPtr.Zero;
		private IntPtr		getPaperSizeProc   = IntPtr.Zero;
		private IntPtr		auxProc4		   = IntPtr.Zero;
		private uint		mErrorNo = 0;
		#endregion

		#region Class delegates
		// ---- native call delegates ----
		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint CreateJobDelegate(ref IntPtr pHandle, int Type);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint FreeJobDelegate(ref IntPtr pHandle);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint JobHandleDelegate(IntPtr hJob);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint SetPropertyDelegate(IntPtr hJob, [MarshalAs(UnmanagedType.LPWStr)] string propertyname, [MarshalAs(UnmanagedType.LPWStr)] string propertyvalue);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint GetPropertyDelegate(IntPtr hJob, [MarshalAs(UnmanagedType.LPWStr)] string propertyname, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder propertyvalue, ref UIntPtr Length);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint GetPrinterNameDelegate([MarshalAs(UnmanagedType.LPWStr)] StringBuilder PrinterName, ref UIntPtr Length);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint GetPaperSizeDelegate(IntPtr hJob, ref byte JobData);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint SetPaperSizeDelegate(IntPtr hJob, byte JobSize);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint GetErrorTextDelegate(IntPtr hJob, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder ErrorText, ref UIntPtr Length);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint GetErrorDelegate(IntPtr hJob, ref int pError);

		[UnmanagedFunctionPointer(CallingConvention.StdCall)]
		private delegate uint WaitDelegate(IntPtr hJob, uint Timeout);

		#endregion

		// [Constructor] -- load library
		public PdfBrewerNative()
		{
			// The folder comes from LocateNativeDirectory, so a per-user install wins over the
			// system folder whenever its marker file exists.
			string directory = LocateNativeDirectory();
			string file = StringTable.GetText152();
			// A 64-bit process must load the 64-bit build of the library, so a suffix is appended
			// to the base name only in that case.
			if (Environment.Is64BitProcess) file += StringTable.GetText153();  // 64 bits process
			else file = file ?? StringTable.GetText0();  // 32 bits process
			file += StringTable.GetText154();
			// LoadLibrary returns zero on failure, and the full path is put in the exception so
			// the missing file can be identified.
			hDLL = LoadLibrary(Path.Combine(directory, file));
			if (hDLL == IntPtr.Zero) throw new DllNotFoundException(Path.Combine(directory, file));
			// functions in the library
			auxProc1 = GetProcAddress(hDLL, StringTable.GetText155());
			createJobProc = GetProcAddress(hDLL, StringTable.GetText156());
			freeJobProc = GetProcAddress(hDLL, StringTable.GetText157());
			startJobProc = GetProcAddress(hDLL, StringTable.GetText158());
			printJobProc = GetProcAddress(hDLL, StringTable.GetText159());
			waitJobProc = GetProcAddress(hDLL, StringTable.GetText160());
			waitStartJobProc = GetProcAddress(hDLL, StringTable.GetText161());
			setPropertyProc = GetProcAddress(hDLL, StringTable.GetText162());
			getPropertyProc = GetProcAddress(hDLL, StringTable.GetText163());
			auxProc2 = GetProcAddress(hDLL, StringTable.GetText164());
			this.auxProc3 = GetProcAddress(hDLL, StringTable.GetText165());
			this.getErrorTextProc = GetProcAddress(hDLL, StringTable.GetText166());
			this.getErrorProc = GetProcAddress(hDLL, StringTable.GetText167());
			this.getPrinterNameProc = GetProcAddress(hDLL, StringTable.GetText168());
			this.setPaperSizeProc = GetProcAddress(hDLL, StringTable.GetText169());
			this.getPaperSizeProc = GetProcAddress(hDLL, StringTable.GetText170());
			this.auxProc4 = GetProcAddress(hDLL, StringTable.GetText171());
		}

		// [Destructor] -- release & free library
		~PdfBrewerNative()
		{
			// FreeLibrary runs on the finalizer thread, so the library is released only when this
			// wrapper is collected, not when a job is freed.
			_ = hDLL;
			FreeLibrary(hDLL);
		}

		// WinAPI imports
		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern IntPtr LoadLibrary(string lpFileName);

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
		private static extern bool FreeLibrary(IntPtr hFile);

		[DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
		private static extern IntPtr GetProcAddress(IntPtr hFile, string lpProcName);

		// returns the directory of the native library
		public static string LocateNativeDirectory()
		{
			// the folder below the environment path is preferred if its marker file exists
			string result = Environment.GetEnvironmentVariable(StringTable.GetText143());
			// Path.Combine throws if the environment variable is unset and result is null.
			result = Path.Combine(result, StringTable.GetText144(), StringTable.GetText145());
			if (File.Exists(Path.Combine(result, StringTable.GetText146()))) return result;
			// Fallback used whenever the marker file is absent from the per-user folder.
			return Path.Combine(Environment.SystemDirectory, StringTable.GetText147(), StringTable.GetText148(), StringTable.GetText149(), StringTable.GetText150());
		}

		public static string GetNativeDllPath()
		{
			return Path.Combine(LocateNativeDirectory(), StringTable.GetText151());
		}
		#region DLL interface
		// functions library interface

		public uint GetLastResult() => mErrorNo;

		/// <summary>
		/// Returns zero when the library could not create a job; the native status code stays
		/// available through GetLastResult.
		/// </summary>
		public IntPtr CreateJob(int Type = 0)
		{
			IntPtr job = IntPtr.Zero;
			// Marshalling
			var func = (CreateJobDelegate)Marshal.GetDelegateForFunctionPointer(this.createJobProc, typeof(CreateJobDelegate));
			mErrorNo = func(ref job, Type);
			return job;
		}

		public bool StartJob(IntPtr hJob)
		{
			// Marshalling
			var func = (JobHandleDelegate)Marshal.GetDelegateForFunctionPointer(this.startJobProc, typeof(JobHandleDelegate));
			mErrorNo = func(hJob);
			return mErrorNo == 0;
		}

		public bool FreeJob(IntPtr hJob)
		{
			// Marshalling
			var func = (FreeJobDelegate)Marshal.GetDelegateForFunctionPointer(this.freeJobProc, typeof(FreeJobDelegate));
			// The handle is passed by reference, but the native side clearing it does not reach
			// the caller's copy.
			mErrorNo = func(ref hJob);
			return mErrorNo == 0;
		}

		public bool PrintJob(IntPtr hJob)
		{
			// Marshalling
			var func = (JobHandleDelegate)Marshal.GetDelegateForFunctionPointer(this.printJobProc, typeof(JobHandleDelegate));
			mErrorNo = func(hJob);
			return mErrorNo == 0;
		}

		public bool WaitJob(IntPtr hJob, uint timeout)
		{
			// Marshalling
			var func = (WaitDelegate)Marshal.GetDelegateForFunctionPointer(this.waitJobProc, typeof(WaitDelegate));
			mErrorNo = func(hJob, timeout);
			return mErrorNo == 0;
		}

		public bool WaitStartJob(IntPtr hJob, uint timeout)
		{
			// Marshalling
			var func = (WaitDelegate)Marshal.GetDelegateForFunctionPointer(this.waitStartJobProc, typeof(WaitDelegate));
			mErrorNo = func(hJob, timeout);
			return mErrorNo == 0;
		}

		public bool SetProperty(IntPtr hJob, string propertyname, string propertyvalue)
		{
			// Marshalling
			var func = (SetPropertyDelegate)Marshal.GetDelegateForFunctionPointer(this.setPropertyProc, typeof(SetPropertyDelegate));
			mErrorNo = func(hJob, propertyname, propertyvalue);
			return mErrorNo == 0;
		}

		/// <summary>
		/// Status 47 means the buffer was too small; length then holds the needed size and the call
		/// repeats with one extra character for the terminator, e.g. a reported 1500 retries with
		/// 1501.
		/// </summary>
		public uint GetProperty(IntPtr hJob, string propertyname, out string propertyvalue, int propertyLength = 1024)
		{
			propertyvalue = StringTable.GetText0();
			StringBuilder property = new StringBuilder(propertyLength);
			// The native side receives the capacity in characters and writes back the length it
			// needs.
			UIntPtr length = (UIntPtr)(ulong)property.Capacity;
			// Marshalling
			var func = (GetPropertyDelegate)Marshal.GetDelegateForFunctionPointer(this.getPropertyProc, typeof(GetPropertyDelegate));
			uint result = func(hJob, propertyname, property, ref length);
			if (result == 0) propertyvalue = property.ToString();
			else if (result == 47) return GetProperty(hJob, propertyname, out propertyvalue, (int)(uint)length + 1);
			return result;
		}

		// global function
		public uint GetPrinterName(out string printerName, int propertyLength = 1024)
		{
			printerName = StringTable.GetText0();
			StringBuilder property = new StringBuilder(propertyLength);
			UIntPtr length = (UIntPtr)(ulong)property.Capacity;
			// Marshalling
			var func = (GetPrinterNameDelegate)Marshal.GetDelegateForFunctionPointer(this.getPrinterNameProc, typeof(GetPrinterNameDelegate));
			uint result = func(property, ref length);
			// Unlike GetProperty and GetErrorText, this function signals success with 1, not 0.
			if (result == 1) printerName = property.ToString();
			else if (result == 47) return GetPrinterName(out printerName, (int)(uint)length + 1);
			return result;
		}

		public uint SetPaperSize(IntPtr hJob, byte paperSize)
		{
			// Marshalling
			var func = (SetPaperSizeDelegate)Marshal.GetDelegateForFunctionPointer(this.setPaperSizeProc, typeof(SetPaperSizeDelegate));
			// The raw status is returned and also stored, so GetLastResult reports it afterwards.
			mErrorNo = func(hJob, paperSize);
			return mErrorNo;
		}

		public uint GetPaperSize(IntPtr hJob, ref byte paperSize)
		{
			// Marshalling
			var func = (GetPaperSizeDelegate)Marshal.GetDelegateForFunctionPointer(this.getPaperSizeProc, typeof(GetPaperSizeDelegate));
			mErrorNo = func(hJob, ref paperSize);
			return mErrorNo;
		}

		public uint GetErrorText(IntPtr hJob, out string lastError, int propertyLength = 1024)
		{
			lastError = StringTable.GetText0();
			StringBuilder property = new StringBuilder(propertyLength);
			UIntPtr length = (UIntPtr)(ulong)property.Capacity;
			var func = (GetErrorTextDelegate)Marshal.GetDelegateForFunctionPointer(this.getErrorTextProc, typeof(GetErrorTextDelegate));
			uint result = func(hJob, property, ref length);
			if (result == 0) lastError = property.ToString();
			else if (result == 47) return GetErrorText(hJob, out lastError, (int)(uint)length + 1);
			return result;
		}

		public int GetError(IntPtr hJob)
		{
			int errorCode = 0;
			var func = (GetErrorDelegate)Marshal.GetDelegateForFunctionPointer(this.getErrorProc, typeof(GetErrorDelegate));
			// The status of the call itself is discarded; the error code is written through the
			// reference argument and stays 0 if nothing is written.
			func(hJob, ref errorCode);
			return errorCode;
		}
		#endregion
	}
}
