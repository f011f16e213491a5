/*
 * Loads a native PDF toolbox library once per process and exposes its job functions as instance
 * methods. The first read of Instance derives a name suffix from the executing assembly, loads the
 * matching 32- or 64-bit DLL and looks up every export's address. Each wrapper method turns its
 * stored address into a delegate on every call and forwards to it. Callers create a job handle
 * with createJob, then pass that handle to setProperty, execute, getProperty and getErrorText, and
 * release it with freeJob.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;

namespace Alvavex.Wrappers
{
    public class AlvavexPdfToolbox2Library
    {
        #region StaticProperties

        /// <summary>
        /// Holds the single instance; it is filled lazily by the Instance getter and never reset.
        /// </summary>
        private static AlvavexPdfToolbox2Library LibraryInstance;

        #endregion

        #region Properties

        /// <summary>
        /// Builds the instance on first access and returns that same object on every later call.
        /// </summary>
        public static AlvavexPdfToolbox2Library Instance
        {
            get
            {
                if (LibraryInstance == null)
                {
                    // try find suffix based on AssemblyName
                    var suffix = "";
                    // Appending ".dll" guarantees a '.' after any underscore, so the IndexOf below
                    // never returns -1. Example: assembly "ProdLib_x" gives "ProdLib_x.dll", '_'
                    // at 7, '.' at 9, suffix "_x".
                    var lFullAssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name + ".dll";
                    var lFirstsuffixIndex = lFullAssemblyName.IndexOf('_');
                    // The check is greater than zero, so an underscore at position 0 yields no
                    // suffix.
                    if (lFirstsuffixIndex > 0)
                    {
                        suffix = lFullAssemblyName.Substring(lFirstsuffixIndex,
                                    lFullAssemblyName.IndexOf('.', lFirstsuffixIndex) - lFirstsuffixIndex);
                    }

                    LibraryInstance = new AlvavexPdfToolbox2Library(suffix);
                    // The constructor uses the suffix only to build the DLL name and does not
                    // store it, so it is recorded here.
                    LibraryInstance.Suffix = suffix;
                }
                return LibraryInstance;
            }
        }

        #endregion

        #region DllImport

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern IntPtr LoadLibrary(string name);

        [DllImport("kernel32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        private static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", CharSet = CharSet.Ansi, SetLastError = true)]
        private static extern IntPtr GetProcAddress(IntPtr hModule, string name);

        #endregion

        #region ValueProviders

        public string Suffix
        {
            get { return suffix_; }
            internal set { suffix_ = value; }
        }

        #endregion

        #region Operations

        /// <summary>
        /// Runs the job whose handle came from createJob and returns the library's status code
        /// unchanged.
        /// </summary>
        public uint execute(IntPtr job)
        {
            var execute =
                (executeDel)
                    Marshal.GetDelegateForFunctionPointer(
                        functionExecute_, typeof(executeDel));
            return execute(job);
        }

        public uint setProperty(IntPtr job, string key, string value)
        {
            var setProperty =
                (setJobPropertyDel)
                    Marshal.GetDelegateForFunctionPointer(
                        functionSetProperty_, typeof(setJobPropertyDel));
            // The size passed is value.Length, a count of UTF-16 characters, matching the LPWStr
            // marshalling; a null value throws before the native call.
            return setProperty(job, key, value, (UIntPtr)(ulong)value.Length);
        }

        /// <summary>
        /// Reads a property into a buffer of defaultCapacity characters. Returns 0 with prop filled
        /// on success and any other code unchanged, with prop left empty.
        /// </summary>
        public uint getProperty(IntPtr job, string path, out string prop, int defaultCapacity = 1024)
        {
            prop = "";
            var getJobProperty = (getJobPropertyDel)Marshal.GetDelegateForFunctionPointer(functionGetProperty_, typeof(getJobPropertyDel));
            var propertyValue = new StringBuilder(defaultCapacity);
            var valuecap = (UIntPtr)propertyValue.Capacity;

            // valuecap goes in as the buffer capacity and is passed by ref, so the library can
            // write a different length back into it.
            var result = getJobProperty(job, path, propertyValue, ref valuecap);
            if (result == 0)
            {
                prop = propertyValue.ToString();
                return 0;
            }
            else if (result == 47)
            {
                // For result 47 the call repeats with a capacity one more than the value written
                // back, e.g. 1500 becomes 1501; any other result from the repeat is returned as
                // is.
                return getProperty(job, path, out prop, (int)(uint)valuecap + 1);
            }
            return result;
        }

        /// <summary>
        /// Same read-and-retry pattern as getProperty, except the error text is marshalled as an
        /// ANSI string rather than UTF-16.
        /// </summary>
        public uint getErrorText(IntPtr job, out string prop, int defaultCapacity = 1024)
        {
            prop = "";
            var getJobErrorText = (getErrorTextDel)Marshal.GetDelegateForFunctionPointer(functionJobGetError_, typeof(getErrorTextDel));
            var errorText = new StringBuilder(defaultCapacity);
            var valuecap = (UIntPtr)errorText.Capacity;

            var result = getJobErrorText(job, errorText, ref valuecap);
            if (result == 0)
            {
                prop = errorText.ToString();
                return 0;
            }
            else if (result == 47)
            {
                return getErrorText(job, out prop, (int)(uint)valuecap + 1);
            }
            return result;
        }

        /// <summary>
        /// The library writes the new job handle into ptr; pass that handle to the other job
        /// methods.
        /// </summary>
        public uint createJob(ref IntPtr ptr)
        {
            var create =
                (createJobDel)
                    Marshal.GetDelegateForFunctionPointer(
                        functionJobCreate_, typeof(createJobDel));
            return create(ref ptr);
        }

        /// <summary>
        /// ptr is passed by ref, so the library can change the caller's handle variable while
        /// freeing the job.
        /// </summary>
        public uint freeJob(ref IntPtr ptr)
        {
            var free =
                (freeJobDel)
                    Marshal.GetDelegateForFunctionPointer(
                        functionJobFree_, typeof(freeJobDel));
            return free(ref ptr);
        }

        /// <summary>
        /// Returns the library's numeric version as it reports it.
        /// </summary>
        public uint getVersion()
        {
            var readVersion =
                (setGetVersionDel)
                    Marshal.GetDelegateForFunctionPointer(
                        functionGetVersion_, typeof(setGetVersionDel));
            return readVersion();
        }

        public string getVersionText()
        {
            var readVersionText = (getVersionTextDel)
                Marshal.GetDelegateForFunctionPointer(
                    functionGetVersionText_, typeof(getVersionTextDel));

            // A fixed 1000-character buffer is used with no retry, and the call's return value is
            // ignored, so the text is whatever the library wrote within that space.
            var sb = new StringBuilder(1000);
            readVersionText(sb, (UIntPtr)(uint)sb.Capacity);
            return sb.ToString();
        }

        #endregion

        #region DllDelegates

        /// <summary>
        /// Every delegate uses StdCall; the signatures must match the exports exactly or the stack
        /// is corrupted on return.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint executeDel(IntPtr ptr);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint setJobPropertyDel(IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)]string name, [MarshalAs(UnmanagedType.LPWStr)]string value, UIntPtr size);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint getJobPropertyDel(IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, ref UIntPtr maxLength);

        /// <summary>
        /// Unlike the property delegates, error and version text come back as ANSI strings.
        /// </summary>
        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint getErrorTextDel(IntPtr ptr, [MarshalAs(UnmanagedType.LPStr)] StringBuilder value, ref UIntPtr maxLength);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint setGetVersionDel();

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint getVersionTextDel([MarshalAs(UnmanagedType.LPStr)] StringBuilder value, UIntPtr maxLength);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint createJobDel(ref IntPtr ptr);

        [UnmanagedFunctionPointer(System.Runtime.InteropServices.CallingConvention.StdCall)]
        private delegate uint freeJobDel(ref IntPtr ptr);

        #endregion

        #region PrivateAttributes

        /// <summary>
        /// Each export address stays zero if GetProcAddress cannot find it; only the wrapper using
        /// that address then fails, when it is called, because a zero pointer cannot become a
        /// delegate.
        /// </summary>
        private IntPtr dllHandle_;
        private IntPtr functionGetVersion_ = IntPtr.Zero;
        private IntPtr functionGetVersionText_ = IntPtr.Zero;
        private IntPtr functionExecute_ = IntPtr.Zero;
        private IntPtr functionJobCreate_ = IntPtr.Zero;
        private IntPtr functionJobFree_ = IntPtr.Zero;
        private IntPtr functionGetProperty_ = IntPtr.Zero;
        private IntPtr functionSetProperty_ = IntPtr.Zero;
        private IntPtr functionJobGetError_ = IntPtr.Zero;

        private string suffix_ = "";

        #endregion

        #region Constructor

        /// <summary>
        /// Private, so Instance is the only way to construct the library.
        /// </summary>
        private AlvavexPdfToolbox2Library(string librarySuffix = "")
        {
            // create dll name
            var dllName = (@"AlvavexPdfToolbox2" + (Environment.Is64BitProcess == true ? @"64" : @"32") + librarySuffix + @".dll");

            // LoadLibrary searches the usual Windows DLL locations; with a suffix "_x" in a 64-bit
            // process the file name ends in "64_x.dll".
            dllHandle_ = LoadLibrary(dllName);
            if (dllHandle_ == IntPtr.Zero)
            {
                // Throws with the attempted file name so a wrong bitness or suffix shows up in the
                // message.
                throw new DllNotFoundException(dllName);
            }
            // read functions ptr from dll
            functionExecute_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_JOB_EXECUTE");
            // Property getter and setter exports are looked up by their exact names; a typo leaves
            // the field zero.
            functionGetProperty_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_JOB_EXECUTE_JOBTICKET_GETPROPERTY");
            functionSetProperty_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_JOB_EXECUTE_JOBTICKET_SETPROPERTY");
            functionGetVersion_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_GET_VERSION");
            functionGetVersionText_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_GET_VERSION_TEXT");
            functionJobCreate_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_JOB_CREATE");
            functionJobFree_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_JOB_FREE");
            functionJobGetError_ = GetProcAddress(dllHandle_, @"ALVAVEX_PDF_TOOLBOX2_JOB_ERROR_COMMENT");
        }

        /// <summary>
        /// Releases the module only if loading succeeded; any delegate made from its addresses must
        /// not be used after this runs. During shutdown it stays loaded, since job finalizers may
        /// still call its exports; the process exit releases it.
        /// </summary>
        ~AlvavexPdfToolbox2Library()
        {
            if (dllHandle_ != IntPtr.Zero && !Environment.HasShutdownStarted)
            {
                FreeLibrary(dllHandle_);
            }
        }

        #endregion
    }
}
