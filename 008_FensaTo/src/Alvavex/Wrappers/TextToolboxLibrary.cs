/*
 * Loads the native toolbox DLL at run time with LoadLibrary and looks up five exports with
 * GetProcAddress. Each wrapper method turns its stored pointer into a stdcall delegate on every
 * call. A single instance is created lazily and shared through Instance. The DLL name depends on
 * process bitness and on a suffix taken from the executing assembly's file name. The methods
 * return raw native status codes, except GetProperty, which returns text and retries with a larger
 * buffer when the native code asks for one.
 */
using System;
using System.IO;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Alvavex.Wrappers
{
    public class TextToolboxLibrary
    {
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern IntPtr LoadLibrary(string name);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        private static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string name);

        public static TextToolboxLibrary Instance
        {
            get
            {
                if (LibraryInstance == null)
                {
                    string Suffix = "";

                    // CodeBase is a URI, so its path is unescaped before the file name is taken.
                    string AssemblyFile = Path.GetFileName(Uri.UnescapeDataString(new UriBuilder(Assembly.GetExecutingAssembly().CodeBase).Path));
                    int UnderscoreIndex = AssemblyFile.IndexOf('_');
                    if (UnderscoreIndex > 0)
                    {
                        // The suffix runs from the first underscore up to the next dot and
                        // includes the underscore, so "Alvavex_de.exe" gives "_de". An underscore
                        // at index 0 is ignored. A name with an underscore but no later dot gives
                        // a negative length, and Substring then throws.
                        Suffix = AssemblyFile.Substring(UnderscoreIndex, AssemblyFile.IndexOf('.', UnderscoreIndex) - UnderscoreIndex);
                    }

                    LibraryInstance = new TextToolboxLibrary(Suffix);
                }
                return LibraryInstance;
            }
        }

        private static TextToolboxLibrary LibraryInstance = null;

        private IntPtr LibraryHandle = IntPtr.Zero;

        private IntPtr FunctionJobCreate = IntPtr.Zero;
        private IntPtr FunctionJobFree = IntPtr.Zero;
        private IntPtr FunctionJobGetProperty = IntPtr.Zero;
        private IntPtr FunctionJobSetProperty = IntPtr.Zero;
        private IntPtr FunctionJobExecute = IntPtr.Zero;

        private TextToolboxLibrary(string Suffix = "")
        {
            // Picks the build matching process bitness, e.g. a 64-bit process with suffix "_x"
            // loads AlvavexTextToolbox64_x.dll.
            string LibraryFile = @"AlvavexTextToolbox" + (Environment.Is64BitProcess ? "64" : "32") + Suffix + ".dll";

            LibraryHandle = LoadLibrary(LibraryFile);
            // LoadLibrary returns zero on failure, which is reported as DllNotFoundException
            // carrying the file name that was tried.
            if (LibraryHandle == IntPtr.Zero)
            {
                throw new DllNotFoundException(LibraryFile);
            }

            // The lookups are not checked. A missing export leaves its pointer zero, and the
            // matching wrapper method fails when it builds its delegate from that pointer.
            FunctionJobCreate = GetProcAddress(LibraryHandle, "AlvavexTextToolboxJobCreate");
            FunctionJobFree = GetProcAddress(LibraryHandle, "AlvavexTextToolboxJobFree");
            FunctionJobGetProperty = GetProcAddress(LibraryHandle, "AlvavexTextToolboxJobGetProperty");
            FunctionJobSetProperty = GetProcAddress(LibraryHandle, "AlvavexTextToolboxJobSetProperty");
            FunctionJobExecute = GetProcAddress(LibraryHandle, "AlvavexTextToolboxJobExecute");
        }

        ~TextToolboxLibrary()
        {
            // The static LibraryInstance keeps this object reachable, so this runs at the earliest
            // when the application domain shuts down. During shutdown the DLL stays loaded, since
            // job finalizers may still call its exports; the process exit releases it.
            if (!Environment.HasShutdownStarted)
            {
                FreeLibrary(LibraryHandle);
            }
        }

        /// <summary>
        /// Every export is declared stdcall and returns a 32-bit status, where 0 means success to
        /// the callers in TextToolboxJob.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 CreateDelegate(ref IntPtr JobHandle);

        public UInt32 CreateJob(ref IntPtr JobHandle)
        {
            return ((CreateDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobCreate, typeof(CreateDelegate)))(ref JobHandle);
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 FreeDelegate(ref IntPtr JobHandle);

        public UInt32 FreeJob(ref IntPtr JobHandle)
        {
            return ((FreeDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobFree, typeof(FreeDelegate)))(ref JobHandle);
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 GetPropertyDelegate(IntPtr JobHandle, [MarshalAs(UnmanagedType.LPWStr)] string Name, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder Value, ref UIntPtr MaxLength);

        /// <summary>
        /// Length carries the buffer capacity in, and the native code writes a length back into it.
        /// A result of 0x2F makes the method retry with a capacity of that reported length plus
        /// one: a reported 2000 gives a second call with capacity 2001. Any other nonzero result
        /// returns an empty string.
        /// </summary>
        public string GetProperty(IntPtr JobHandle, string Name, int MaxCapacity = 1024)
        {
            StringBuilder Value = new StringBuilder(MaxCapacity);
            UIntPtr Length = (UIntPtr)Value.Capacity;
            UInt32 Result = ((GetPropertyDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobGetProperty, typeof(GetPropertyDelegate)))(JobHandle, Name, Value, ref Length);
            if (Result != 0)
            {
                if (Result == 0x2F)
                {
                    return GetProperty(JobHandle, Name, ((int)(UInt32)Length) + 1);
                }
                return "";
            }
            return Value.ToString();
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 SetPropertyDelegate(IntPtr JobHandle, [MarshalAs(UnmanagedType.LPWStr)] string Name, [MarshalAs(UnmanagedType.LPWStr)] string Value, UIntPtr Size);

        /// <summary>
        /// Size is Value.Length in UTF-16 characters, without a terminator. A null Value throws
        /// NullReferenceException before the native call.
        /// </summary>
        public UInt32 SetProperty(IntPtr JobHandle, string Name, string Value)
        {
            return ((SetPropertyDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobSetProperty, typeof(SetPropertyDelegate)))(JobHandle, Name, Value, (UIntPtr)Value.Length);
        }

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 ExecuteDelegate(IntPtr JobHandle);

        /// <summary>
        /// The handle is passed by value here, unlike in CreateJob and FreeJob, which take it by
        /// reference.
        /// </summary>
        public UInt32 Execute(IntPtr JobHandle)
        {
            return ((ExecuteDelegate)Marshal.GetDelegateForFunctionPointer(FunctionJobExecute, typeof(ExecuteDelegate)))(JobHandle);
        }
    }
}
