/*
 * Loads the native job DLL that matches the process bitness, once per process, and exposes its
 * exports as methods. The first read of Instance builds the single object: it takes an optional
 * suffix from this assembly's file name, loads the DLL and looks up six export addresses. Each
 * method turns its stored address into a delegate for that call and passes the arguments through.
 * Return codes come back unchanged, with 0 meaning success, except GetProperty, which returns a
 * string and handles one code itself.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Alvavex.Wrappers
{
    public class VellatixLibrary
    {
        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string name);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        /// <summary>
        /// Ansi is needed because GetProcAddress exists only in an ANSI form and export names are
        /// byte strings.
        /// </summary>
        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string name);

        
        /// <summary>
        /// Every export is called with stdcall, and each delegate signature must match its export
        /// exactly so that arguments and the stack line up.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate void SetMaxConcurrencyDelegate(uint threads);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 CreateDelegate(ref IntPtr JobHandle);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 FreeDelegate(ref IntPtr JobHandle);

        /// <summary>
        /// Value is a UTF-16 buffer that the caller allocates. MaxLength goes in as its capacity
        /// and is passed by reference, so the library can write a length back.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 GetPropertyDelegate(IntPtr JobHandle, [MarshalAs(UnmanagedType.LPWStr)] string Name, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder Value, ref UIntPtr MaxLength);

        /// <summary>
        /// Size is the length of the value in UTF-16 code units.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 SetPropertyDelegate(IntPtr JobHandle, [MarshalAs(UnmanagedType.LPWStr)] string Name, [MarshalAs(UnmanagedType.LPWStr)] string Value, UIntPtr Size);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 ExecuteDelegate(IntPtr JobHandle);

        public static VellatixLibrary Instance
        {
            get
            {
                // Built on first access; later reads return the same object, so the DLL is loaded
                // only once.
                if (LibraryInstance == null)
                {
                    string Suffix = "";
                    // The file name of this assembly, decoded from its CodeBase URI so that
                    // escaped characters such as spaces come back.
                    string DLLName = Path.GetFileName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path));
                    int UnderscoreIndex = DLLName.IndexOf('_');
                    if (UnderscoreIndex > 0)
                    {
                        // For App_x.dll the underscore is at index 3 and the next dot at index 5,
                        // so the suffix is "_x" and a 64-bit process loads
                        // AlvavexVellatix64_x.dll. A name with no underscore, or one that
                        // starts with an underscore, gives no suffix.
                        Suffix = DLLName.Substring(UnderscoreIndex, DLLName.IndexOf('.', UnderscoreIndex) - UnderscoreIndex);
                    }
                    LibraryInstance = new VellatixLibrary(Suffix);
                }
                return LibraryInstance;
            }
        }

        private VellatixLibrary(string Suffix = "")
        {
            // Bitness picks the 64 or 32 build, since a process can only load a DLL of its own
            // bitness.
            string Filename = String.Format("AlvavexVellatix{0}{1}.dll", Environment.Is64BitProcess ? "64" : "32", Suffix);
            LibraryHandle = LoadLibrary(Filename);
            if (LibraryHandle == IntPtr.Zero)
            {
                throw new DllNotFoundException(Filename);
            }

            // Important: Load unicode functions, as the non unicode are treated as ansi, not as utf-8 and change everything back to ansi!
            FunctionSetMaxConcurrency = GetProcAddress(LibraryHandle, "AlvavexVellatixSetMaxConcurrency");
            FunctionJobCreate = GetProcAddress(LibraryHandle, "AlvavexVellatixJobCreate");
            FunctionJobFree = GetProcAddress(LibraryHandle, "AlvavexVellatixJobFree");
            FunctionJobGetProperty = GetProcAddress(LibraryHandle, "AlvavexVellatixJobGetPropertyW");
            FunctionJobSetProperty = GetProcAddress(LibraryHandle, "AlvavexVellatixJobSetPropertyWSimple");
            FunctionJobExecute = GetProcAddress(LibraryHandle, "AlvavexVellatixJobExecute");
        }

        ~VellatixLibrary()
        {
            // The static LibraryInstance keeps this object reachable, so this runs at the earliest
            // when the application domain shuts down. During shutdown the DLL stays loaded, since
            // job finalizers may still call its exports; the process exit releases it.
            if (!Environment.HasShutdownStarted)
            {
                FreeLibrary(LibraryHandle);
            }
        }

        public void SetMaxThreads(int threads)
        {
            // The delegate is rebuilt from the stored address on every call and is not cached.
            SetMaxConcurrencyDelegate SetMaxConcurrency = (SetMaxConcurrencyDelegate)Marshal.GetDelegateForFunctionPointer(FunctionSetMaxConcurrency, typeof(SetMaxConcurrencyDelegate));
            SetMaxConcurrency((uint)threads);
        }

        public UInt32 CreateJob(ref IntPtr JobHandle)
        {
            CreateDelegate Create = (CreateDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobCreate, typeof(CreateDelegate));
            return Create(ref JobHandle);
        }

        public UInt32 FreeJob(ref IntPtr JobHandle)
        {
            FreeDelegate Free = (FreeDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobFree, typeof(FreeDelegate));
            return Free(ref JobHandle);
        }

        public string GetProperty(IntPtr JobHandle, string Name, int MaxCapacity = 1024)
        {
            var Result = new StringBuilder(MaxCapacity);
            // StringBuilder may give more capacity than was asked for, so the actual capacity is
            // what the library is told.
            UIntPtr Length = (UIntPtr)(uint)Result.Capacity;
            GetPropertyDelegate GetProperty = (GetPropertyDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobGetProperty, typeof(GetPropertyDelegate));
            UInt32 Error = GetProperty(JobHandle, Name, Result, ref Length);
            switch (Error)
            {
                case 0:
                    return Result.ToString();
                // On code 47 the call repeats with a buffer one longer than the Length the library
                // wrote back. For example, if 1024 fails and Length returns as 1500, the retry
                // asks for 1501. Any other nonzero code gives an empty string.
                case 47:
                    return this.GetProperty(JobHandle, Name, (int)(uint)Length + 1);
            }
            return "";
        }

        public UInt32 SetProperty(IntPtr JobHandle, string Name, string Value)
        {
            SetPropertyDelegate SetProperty = (SetPropertyDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobSetProperty, typeof(SetPropertyDelegate));

            // A null Value throws NullReferenceException here, before the library is called.
            return SetProperty(JobHandle, Name, Value, new UIntPtr((ulong)Value.Length));
        }

        public UInt32 Execute(IntPtr JobHandle)
        {
            ExecuteDelegate Execute = (ExecuteDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobExecute, typeof(ExecuteDelegate));
            return Execute(JobHandle);
        }

        private IntPtr LibraryHandle = IntPtr.Zero;
        private IntPtr FunctionSetMaxConcurrency = IntPtr.Zero;
        private IntPtr FunctionJobCreate = IntPtr.Zero;
        private IntPtr FunctionJobFree = IntPtr.Zero;
        private IntPtr FunctionJobGetProperty = IntPtr.Zero;
        private IntPtr FunctionJobSetProperty = IntPtr.Zero;
        private IntPtr FunctionJobExecute = IntPtr.Zero;

        /// <summary>
        /// Shared by every VellatixJob through Instance.
        /// </summary>
        private static VellatixLibrary LibraryInstance = null;
    }
}
