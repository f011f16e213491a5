/*
 * Managed wrapper of the engine's converter library, which holds the jobs, the profiles and the
 * global settings. Like the other engine wrappers it loads the library from the brewer's driver
 * folder and calls its exports through stdcall delegates; text getters pass a buffer and its
 * capacity, and call again with the size the library asks for when it answers 47.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace BrewerUI
{
    public class AlvavexConverter
    {
        private static readonly Lazy<AlvavexConverter> InternalInstance = new Lazy<AlvavexConverter>(() => new AlvavexConverter());

        public static AlvavexConverter Instance => InternalInstance.Value;

        private const uint MoreData = 47;

        #region Library initialization
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string name);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        static extern IntPtr GetProcAddress(IntPtr hModule, string name);

        private readonly IntPtr dllHandle_;

        /// <summary>
        /// Set by the engine (setLibrarySuffix) before the first job; it follows the bitness in
        /// the library's name, as with the toolbox libraries ("64" + "_x" gives "64_x.dll").
        /// </summary>
        internal static string LibrarySuffix = string.Empty;

        private AlvavexConverter()
        {
            // The library sits in the x64 driver folder; a 64-bit process loads the 64 variant.
            string binaryLocation = System.IO.Path.Combine(Environment.SystemDirectory, "spool", "drivers", "x64", "3");
            string libraryName = "AlvavexConverter" + (Environment.Is64BitProcess ? "64" : "") + ".dll";
            dllHandle_ = LoadLibrary(System.IO.Path.Combine(binaryLocation, libraryName));
            if (dllHandle_ == IntPtr.Zero)
            {
                throw new DllNotFoundException(System.IO.Path.Combine(binaryLocation, libraryName));
            }
        }

        private T Function<T>(string name) where T : Delegate
        {
            IntPtr function = GetProcAddress(dllHandle_, name);
            if (function == IntPtr.Zero)
            {
                throw new EntryPointNotFoundException(name);
            }
            return Marshal.GetDelegateForFunctionPointer<T>(function);
        }
        #endregion

        #region Delegates
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint createJobDel(ref IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string printer);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint freeJobDel(ref IntPtr job);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint jobDel(IntPtr job);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint jobTextDel(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string text);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint jobTwoTextDel(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string first, [MarshalAs(UnmanagedType.LPWStr)] string second);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint twoTextDel([MarshalAs(UnmanagedType.LPWStr)] string first, [MarshalAs(UnmanagedType.LPWStr)] string second);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint setLicenseDel([MarshalAs(UnmanagedType.LPWStr)] string user, [MarshalAs(UnmanagedType.LPWStr)] string key, int forAll);

        /// <summary>
        /// The getters: an optional job, an optional text argument, then the buffer and its length.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate uint getTextDel(IntPtr job, [MarshalAs(UnmanagedType.LPWStr)] string argument, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, ref UIntPtr maxLength);
        #endregion

        /// <summary>
        /// Calls a getter with a buffer of maxLength characters, growing it once the library has
        /// said how much it needs. An error other than 47 gives an empty text.
        /// </summary>
        private string getText(string function, IntPtr job, string argument, int maxLength = 1024)
        {
            getTextDel del = Function<getTextDel>(function);
            UIntPtr length = new UIntPtr((uint)maxLength);
            StringBuilder value = new StringBuilder(maxLength);
            uint result = del(job, argument, value, ref length);
            if (result == MoreData)
            {
                value = new StringBuilder((int)length.ToUInt32() + 1);
                length = new UIntPtr(length.ToUInt32() + 1);
                result = del(job, argument, value, ref length);
            }
            return result == 0 ? value.ToString() : "";
        }

        public int createJob(ref IntPtr job, string printer)
        {
            return (int)Function<createJobDel>("AlvavexConverterJobCreate")(ref job, printer);
        }

        public int freeJob(ref IntPtr job)
        {
            return (int)Function<freeJobDel>("AlvavexConverterJobFree")(ref job);
        }

        public string getJobProperty(IntPtr job, string path, int maxLength)
        {
            return getText("AlvavexConverterJobGetPropertyW", job, path, maxLength);
        }

        /// <summary>
        /// 0 means the value was stored.
        /// </summary>
        public int setJobProperty(IntPtr job, string path, string value)
        {
            return (int)Function<jobTwoTextDel>("AlvavexConverterJobSetPropertyW")(job, path, value);
        }

        public bool copyProperties(IntPtr job, string copyTo, string copyFrom)
        {
            return Function<jobTwoTextDel>("AlvavexConverterJobCopyPropertiesW")(job, copyTo, copyFrom) == 0;
        }

        /// <summary>
        /// 0 means the global configuration was written.
        /// </summary>
        public int saveGlobalConfig(IntPtr job)
        {
            return (int)Function<jobDel>("AlvavexConverterSaveGlobalConfig")(job);
        }

        /// <summary>
        /// Runs one of the engine's commands on the job; non-zero means it succeeded.
        /// </summary>
        public int execute(IntPtr job, string type)
        {
            return (int)Function<jobTextDel>("AlvavexConverterJobExecuteW")(job, type);
        }

        /// <summary>
        /// The licence as JSON (User, Key, IsBase, IsBusiness ...).
        /// </summary>
        public string getLicense(IntPtr job)
        {
            return getText("AlvavexConverterGetLicenseW", job, null);
        }

        /// <summary>
        /// 1 means the user and key form a valid licence.
        /// </summary>
        public int checkLicense(string user, string key)
        {
            return (int)Function<twoTextDel>("AlvavexConverterCheckLicenseW")(user, key);
        }

        public bool setLicense(string user, string key, bool forAll)
        {
            return Function<setLicenseDel>("AlvavexConverterSetLicenseW")(user, key, forAll ? 1 : 0) == 0;
        }

        /// <summary>
        /// 1 means the password opens the certificate file.
        /// </summary>
        public int verifyCertificatePassword(string file, string password)
        {
            return (int)Function<twoTextDel>("AlvavexConverterVerifyCertificatePasswordW")(file, password);
        }

        public bool getVersionText(ref string text)
        {
            text = getText("AlvavexConverterGetVersionTextW", IntPtr.Zero, null);
            return text.Length > 0;
        }

        public bool getPlainVersion(ref string version)
        {
            version = getText("AlvavexConverterGetPlainVersionW", IntPtr.Zero, null);
            return version.Length > 0;
        }

        /// <summary>
        /// Replaces the macros in the text with the job's values.
        /// </summary>
        public string fillMacro(IntPtr job, string text)
        {
            return getText("AlvavexConverterFillMacroW", job, text);
        }

        /// <summary>
        /// The macros fillMacro knows, separated by ';'.
        /// </summary>
        public string getMacros()
        {
            return getText("AlvavexConverterGetMacrosW", IntPtr.Zero, null);
        }

        /// <summary>
        /// The installed ICC profiles as JSON; onlyDefault leaves out the user's own.
        /// </summary>
        public string GetICCProfiles(bool onlyDefault, int maxLength)
        {
            return getText("AlvavexConverterGetICCProfilesW", IntPtr.Zero, onlyDefault ? "1" : "0", maxLength);
        }

        public string GetICCProfileDescription(string path, int maxLength)
        {
            return getText("AlvavexConverterGetICCProfileDescriptionW", IntPtr.Zero, path, maxLength);
        }
    }
}
