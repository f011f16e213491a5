/*
 * Loads the printer driver's native API library from the system spool driver folder, resolves its
 * exports to raw function pointers, and exposes each one as a method that turns its pointer into a
 * stdcall delegate on every call. Every job method except getError stores the native return in
 * lastErrorCode_, so LastErrorCode reflects the most recent call on this instance. The string
 * getters pass a buffer with its capacity and call themselves again with a larger buffer when the
 * native side answers 47. Separately, two static properties decrypt embedded licence strings once
 * and cache them.
 */
using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;

using System.Security.Cryptography;
using System.IO;

namespace Alvavex.Wrappers
{
    public class AlvavexPdfBrewerApiLibrary
    {
        /// <summary>
        /// Base64 blobs in the layout Unprotect expects: 32 salt bytes, 32 IV bytes, then
        /// ciphertext.
        /// </summary>
        private static string InternalLicenseCompany = @"ENCRYPTED_LICENSE_COMPANY_PLACEHOLDER";
        private static string InternalLicenseKey = @"ENCRYPTED_LICENSE_KEY_PLACEHOLDER";

        /// <summary>
        /// Caches of the decrypted values; null until the matching property is first read.
        /// </summary>
        private static string MemLicenseCompany;
        private static string MemLicenseKey;

        public static string LicenseCompany
        {
            get
            {
                // The check is IsNullOrEmpty, so a value that decrypts to an empty string is
                // decrypted again on every read.
                if (string.IsNullOrEmpty(MemLicenseCompany))
                {
                    MemLicenseCompany = Unprotect(InternalLicenseCompany);
                }

                return MemLicenseCompany;
            }
        }

        public static string LicenseKey
        {
            get
            {
                if (string.IsNullOrEmpty(MemLicenseKey))
                {
                    MemLicenseKey = Unprotect(InternalLicenseKey);
                }

                return MemLicenseKey;
            }
        }

        /// <summary>
        /// Decrypts a Base64 blob with a key derived from a fixed password and the blob's own salt,
        /// and returns the plaintext as UTF-8 text. Input that is not Base64 throws
        /// FormatException, and a CryptographicException is thrown when the padding does not check
        /// out.
        /// </summary>
        private static string Unprotect(string EncryptedText)
        {
            // Decode cipher bytes
            var data = Convert.FromBase64String(EncryptedText);

            // Get salt
            var salt = data.Take(32).ToArray();
            // Bytes 32 to 63 are the IV, and 32 bytes matches the 256-bit block size set below.
            // Everything from byte 64 on is ciphertext, so a 128-byte blob leaves 64 bytes to
            // decrypt.
            var iv = data.Skip(32).Take(32).ToArray();
            var text = data.Skip(64).Take(data.Length - 64).ToArray();

            // PBKDF2 with 1000 iterations: the same password, salt and count always give the same
            // 32-byte key.
            using (var keyDerivationFunction = new Rfc2898DeriveBytes("KEY_DERIVATION_PASSWORD_PLACEHOLDER", salt, 1000))
            {
                var key = keyDerivationFunction.GetBytes(32);
                using (var algorithm = new RijndaelManaged())
                {
                    // A 256-bit block is Rijndael rather than AES, which fixes the block at 128
                    // bits; the blob must have been encrypted with the same block size, mode and
                    // padding.
                    algorithm.BlockSize = 256;
                    algorithm.Mode = CipherMode.CBC;
                    algorithm.Padding = PaddingMode.PKCS7;

                    using (var decryptor = algorithm.CreateDecryptor(key, iv))
                    {
                        using (MemoryStream msDecrypt = new MemoryStream(text))
                        {
                            using (CryptoStream csDecrypt = new CryptoStream(msDecrypt, decryptor, CryptoStreamMode.Read))
                            {

                                // With PKCS7 the plaintext is never longer than the ciphertext, so
                                // a buffer of the ciphertext's length is large enough.
                                byte[] bytes = new byte[text.Length];

                                // bytesDesc counts the bytes actually written, so only those are
                                // decoded below.
                                var bytesDesc = csDecrypt.Read(bytes, 0, bytes.Length);

                                msDecrypt.Close();
                                csDecrypt.Close();

                                return Encoding.UTF8.GetString(bytes, 0, bytesDesc);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The brewer's converter program, which sits in the driver folder beside the API library.
        /// </summary>
        public static string ExeName = "AlvavexConverter.exe";

        /// <summary>
        /// The driver folder that holds the API library, ending with a separator.
        /// </summary>
        public static string GetBrewerPath()
        {
            return System.IO.Path.Combine(Environment.SystemDirectory, "spool", "drivers", "x64", "3") + System.IO.Path.DirectorySeparatorChar;
        }

        public static string GetConverterExePath()
        {
            return GetBrewerPath() + ExeName;
        }

        #region Library initialization
        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern IntPtr LoadLibrary(string name);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Auto)]
        static extern bool FreeLibrary(IntPtr hModule);

        [DllImport("kernel32.dll", SetLastError = true, CharSet = CharSet.Ansi)]
        static extern IntPtr GetProcAddress(IntPtr hModule, string name);

        IntPtr dllHandle_;
        UInt32 lastErrorCode_;
        public AlvavexPdfBrewerApiLibrary()
        {
            // The folder is always the x64 driver directory, for 32-bit processes too; only the
            // file name depends on the process.
            var binaryLocation = System.IO.Path.Combine(Environment.SystemDirectory, "spool", "drivers", "x64", "3");
            String bibName = "CIBpdfBrAPI";

            // A 64-bit process loads CIBpdfBrAPI64_3.dll and a 32-bit one loads CIBpdfBrAPI_3.dll.
            if (Environment.Is64BitProcess)
            {
                // 64-bit code here
                bibName += "64";
            }
            else
            {
                // 32-bit code here
            }

            bibName += "_3.dll";

            // Each instance loads the library itself; Windows counts the loads, and the
            // finalizer's FreeLibrary releases this instance's one.
            dllHandle_ = LoadLibrary(System.IO.Path.Combine(binaryLocation, bibName));
            if (dllHandle_ == IntPtr.Zero)
            {
                // The exception message is the full path that was tried.
                throw new DllNotFoundException(System.IO.Path.Combine(binaryLocation, bibName));
            }

            // GetProcAddress returns zero for a missing export; that is not checked here, so it
            // only surfaces when the method using that pointer runs.
            functionAlvavexPdfBrJobCreate_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobCreate");
            functionAlvavexPdfBrJobFree_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobFree");
            functionAlvavexPdfBrJobStart_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobStart");
            functionAlvavexPdfBrJobPrint_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobPrint");
            functionAlvavexPdfBrJobWaitFor_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobWaitFor");
            functionAlvavexPdfBrJobWaitForStart_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobWaitForStarted");
            functionAlvavexPdfBrJobSetPropertyW_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobSetPropertyW");
            functionAlvavexPdfBrJobGetPropertyW_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobGetPropertyW");
            functionAlvavexPdfBrIsPrintAvailableW_ = GetProcAddress(dllHandle_, "AlvavexPdfBrIsPrintAvailableW");
            functionAlvavexPdfBrJobSetDefaultPrinter_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobSetDefaultPrinter");
            functionAlvavexPdfBrJobGetErrorTextW_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobGetErrorTextW");
            functionAlvavexPdfBrJobGetError_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobGetError");
            functionAlvavexPdfBrAPIGetBrewerPrinternameW_ = GetProcAddress(dllHandle_, "AlvavexPdfBrAPIGetBrewerPrinternameW");
            functionAlvavexPdfBrJobSetPaperSize_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobSetPaperSize");
            functionAlvavexPdfBrJobGetPaperSize_ = GetProcAddress(dllHandle_, "AlvavexPdfBrJobGetPaperSize");
        }
        ~AlvavexPdfBrewerApiLibrary() { FreeLibrary(dllHandle_); }
        #endregion

        #region Pointer mappings

        /// <summary>
        /// Export addresses filled in by the constructor; each wrapper method converts one to its
        /// delegate type on every call.
        /// </summary>
        private IntPtr functionAlvavexPdfBrJobCreate_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobFree_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobStart_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobPrint_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobWaitFor_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobWaitForStart_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobSetPropertyW_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobGetPropertyW_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrIsPrintAvailableW_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobSetDefaultPrinter_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobGetErrorTextW_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobGetError_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrAPIGetBrewerPrinternameW_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobSetPaperSize_ = IntPtr.Zero;
        private IntPtr functionAlvavexPdfBrJobGetPaperSize_ = IntPtr.Zero;

        #region Delegates
        /// <summary>
        /// Shared by create and free; create reads the job handle that the native side writes back
        /// through the ref parameter.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 createfreeDel(ref IntPtr ptr);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 createDel(ref IntPtr ptr, Int32 type);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 startprintDel(IntPtr ptr);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 getPaperSizeDel(IntPtr ptr, ref byte size);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 setPaperSizeDel(IntPtr ptr, byte size);

        /// <summary>
        /// The timeout is passed through unchanged; the job class defaults it to 0.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 waitForDel(IntPtr ptr, UInt32 timeout);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 setJobPropertyDel(IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] string value);

        /// <summary>
        /// The StringBuilder is the output buffer and maxLength carries its capacity in; after a 47
        /// result the wrapper uses the value left in it as the size for the retry.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 getJobPropertyDel(IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)] string name, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, ref UIntPtr maxLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 getBrewerPrinterNameDel([MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, ref UIntPtr maxLength);

        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 getErrorTextDel(IntPtr ptr, [MarshalAs(UnmanagedType.LPWStr)] StringBuilder value, ref UIntPtr maxLength);

        /// <summary>
        /// The error value comes back through the ref parameter, not through the return value.
        /// </summary>
        [UnmanagedFunctionPointer(CallingConvention.StdCall)]
        private delegate UInt32 getErrorDel(IntPtr ptr, ref Int32 error);

        #endregion

        #endregion



        /// <summary>
        /// Raw code of the last native call made through this instance; 0 means success for the job
        /// calls.
        /// </summary>
        public UInt32 LastErrorCode { get { return lastErrorCode_; } }

        /// <summary>
        /// Returns IntPtr.Zero if the native call leaves the handle unset; the native return code
        /// goes to LastErrorCode.
        /// </summary>
        public IntPtr create(int Type = 0)
        {
            IntPtr handle = IntPtr.Zero;

            createDel del = (createDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobCreate_, typeof(createDel));
            lastErrorCode_ = del(ref handle, Type);

            return handle;
        }

        public bool free(IntPtr job)
        {
            createfreeDel del = (createfreeDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobFree_, typeof(createfreeDel));
            // job is a local copy, so whatever the native side writes back to it is not seen by
            // the caller.
            lastErrorCode_ = del(ref job);
            return (lastErrorCode_ == 0);
        }

        public bool start(IntPtr job)
        {
            startprintDel del = (startprintDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobStart_, typeof(startprintDel));
            lastErrorCode_ = del(job);
            return (lastErrorCode_ == 0);
        }
        public bool print(IntPtr job)
        {
            startprintDel del = (startprintDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobPrint_, typeof(startprintDel));
            lastErrorCode_ = del(job);
            return (lastErrorCode_ == 0);
        }
        public bool waitFor(IntPtr job, UInt32 timeout)
        {
            waitForDel del = (waitForDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobWaitFor_, typeof(waitForDel));
            lastErrorCode_ = del(job, timeout);
            return (lastErrorCode_ == 0);
        }
        public bool waitForStarted(IntPtr job, UInt32 timeout)
        {
            waitForDel del = (waitForDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobWaitForStart_, typeof(waitForDel));
            lastErrorCode_ = del(job, timeout);
            return (lastErrorCode_ == 0);
        }

        public bool setProperty(IntPtr job, string name, string value)
        {
            setJobPropertyDel del = (setJobPropertyDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobSetPropertyW_, typeof(setJobPropertyDel));
            lastErrorCode_ = del(job, name, value);
            return (lastErrorCode_ == 0);
        }

        /// <summary>
        /// Reads a property into a buffer of defaultCapacity characters. Code 0 copies the text to
        /// prop; 47 retries with the length left in len plus one, so 1024 failing with len 1500
        /// retries with 1501; any other code leaves prop empty. The code of the final attempt is
        /// returned, and retries continue for as long as 47 comes back.
        /// </summary>
        public UInt32 getProperty(IntPtr job, string path, out string prop, int defaultCapacity = 1024)
        {
            prop = "";
            var sb = new System.Text.StringBuilder(defaultCapacity);
            UIntPtr len = (UIntPtr)sb.Capacity;

            getJobPropertyDel del = (getJobPropertyDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobGetPropertyW_, typeof(getJobPropertyDel));
            lastErrorCode_ = del(job, path, sb, ref len);


            switch (lastErrorCode_)
            {
                case 0:
                    prop = sb.ToString();
                    break;
                case 47:
                    // The UInt32 cast narrows the pointer-sized length before it becomes an int.
                    return getProperty(job, path, out prop, (int)(UInt32)len + 1);
                default:
                    break;
            }
            return lastErrorCode_;
        }

        /// <summary>
        /// Same buffer and retry scheme as getProperty, except that success here is code 1; any
        /// code other than 1 or 47 leaves prop empty.
        /// </summary>
        public UInt32 getBrewerPrinterName(out string prop, int defaultCapacity = 1024)
        {
            prop = "";
            var sb = new System.Text.StringBuilder(defaultCapacity);
            UIntPtr len = (UIntPtr)sb.Capacity;

            getBrewerPrinterNameDel del = (getBrewerPrinterNameDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrAPIGetBrewerPrinternameW_, typeof(getBrewerPrinterNameDel));
            lastErrorCode_ = del(sb, ref len);

            switch (lastErrorCode_)
            {
                case 1:
                    prop = sb.ToString();
                    break;
                case 47:
                    return getBrewerPrinterName(out prop, (int)(UInt32)len + 1);
                default:
                    break;
            }
            return lastErrorCode_;
        }

        /// <summary>
        /// Same scheme as getProperty for the job's error message; code 0 fills prop.
        /// </summary>
        public UInt32 getErrorText(IntPtr job, out string prop, int defaultCapacity = 1024)
        {
            prop = "";
            var sb = new System.Text.StringBuilder(defaultCapacity);
            UIntPtr len = (UIntPtr)sb.Capacity;

            getErrorTextDel del = (getErrorTextDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobGetErrorTextW_, typeof(getErrorTextDel));
            lastErrorCode_ = del(job, sb, ref len);

            switch(lastErrorCode_)
            {
                case 0:
                    prop = sb.ToString();
                    break;
                case 47:
                    return getErrorText(job, out prop, (int)(UInt32)len + 1);
                default:
                    break;
            }
            return lastErrorCode_;
        }

        public UInt32 setPaperSize(IntPtr job, byte size)
        {
            setPaperSizeDel del = (setPaperSizeDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobSetPaperSize_, typeof(setPaperSizeDel));
            lastErrorCode_ = del(job, size);
            return lastErrorCode_;
        }

        public UInt32 getPaperSize(IntPtr job, ref byte size)
        {
            getPaperSizeDel del = (getPaperSizeDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobGetPaperSize_, typeof(getPaperSizeDel));
            lastErrorCode_ = del(job, ref size);
            return lastErrorCode_;
        }

        /// <summary>
        /// Returns the job's error value, or 0 if the native call does not set it; the call's own
        /// return code is discarded and LastErrorCode is not updated.
        /// </summary>
        public int getError(IntPtr job)
        {
            Int32 error = 0;
            getErrorDel del = (getErrorDel)Marshal.GetDelegateForFunctionPointer(
                functionAlvavexPdfBrJobGetError_, typeof(getErrorDel));
            del(job, ref error);
            return error;
        }
    }
}
