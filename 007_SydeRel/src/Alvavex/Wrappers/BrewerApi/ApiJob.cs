/*
 * Wraps one native print job in a disposable object that owns its own library instance and job
 * handle. The constructor creates the job, and setProperty and getProperty turn native failures
 * into JobException carrying the job's error text and code. Property names come either as raw
 * strings or from AlvavexProperty values whose Description attribute holds the key. start, print
 * and the two waits return false on failure instead of throwing, leaving the details to getError.
 * PinnedMemory pins a byte array and renders its address and length as a string.
 */
using System;
using System.Runtime.InteropServices;
using System.ComponentModel;
using System.Reflection;

namespace Alvavex.Wrappers.BrewerApi
{
    public static class EnumExtensions
    {
        /// <summary>
        /// Returns the Description attribute of the value's enum member, or its ToString name when
        /// there is none; a value with no single named member, such as a combination of flags,
        /// finds no member and also falls back to ToString.
        /// </summary>
        public static string GetDescription<T>(this T enumerationValue)
            where T : struct
        {
            Type type = enumerationValue.GetType();
            // The struct constraint still admits non-enum types such as int, so this check happens
            // at run time.
            if (!type.IsEnum)
            {
                throw new ArgumentException("EnumerationValue must be of Enum type", "enumerationValue");
            }

            MemberInfo[] memberInfo = type.GetMember(enumerationValue.ToString());
            if (memberInfo != null && memberInfo.Length > 0)
            {
                object[] attrs = memberInfo[0].GetCustomAttributes(typeof(DescriptionAttribute), false);

                if (attrs != null && attrs.Length > 0)
                {
                    return ((DescriptionAttribute)attrs[0]).Description;
                }
            }

            return enumerationValue.ToString();
        }
    }

    /// <summary>
    /// Pins a byte array on the first request and keeps it pinned until the object is finalized, so
    /// the address it reports stays valid while this object lives.
    /// </summary>
    public class PinnedMemory
    {
        private GCHandle dataHandle_;
        private byte[] data_;
        private string memoryDescription_;
        public PinnedMemory(byte[] data)
        {
            data_ = data;
        }

        ~PinnedMemory()
        {
            if (dataHandle_.IsAllocated)
                dataHandle_.Free();
        }

        public string getStringDescription()
        {
            // Pinning happens only once, because later calls return the cached string and allocate
            // no second handle.
            if (string.IsNullOrWhiteSpace(memoryDescription_))
            {
                dataHandle_ = GCHandle.Alloc(data_, GCHandleType.Pinned);
                var addr = Marshal.UnsafeAddrOfPinnedArrayElement(data_, 0);
                // Produces the form #;address#length, for example #;123456#20 for a 20-byte array
                // at address 123456.
                memoryDescription_ = "#;" + addr.ToString() + "#" + data_.Length;
            }
            return memoryDescription_;
        }
    }
        
    /// <summary>
    /// Carries the native code or the wrapper's own code; the wrapper uses 100 for its own
    /// failures.
    /// </summary>
    public class JobException : Exception
    {
        private uint errorCode_;

        public JobException(string error, uint errorCode):base(error)
        {
            errorCode_ = errorCode;
        }
        
        public uint ErrorCode { get { return errorCode_; } }
    }

    public class AlvavexPdfbrewerApiJob : IDisposable
    {
        AlvavexPdfBrewerApiLibrary lib_;
        bool disposed_;

        IntPtr handle_ = IntPtr.Zero;

        /// <summary>
        /// Throws JobException with code 100 if the native side returns no handle.
        /// </summary>
        public AlvavexPdfbrewerApiJob()
        {
            lib_ = new AlvavexPdfBrewerApiLibrary();
            handle_ = lib_.create();

            if (handle_ == IntPtr.Zero)
            {
                throw new JobException("Cannot create job", 100);
            }
        }

        ~AlvavexPdfbrewerApiJob()
        {
            this.Dispose(false);
        }

        public void Dispose()
        {
            this.Dispose(true);
        }

        /// <summary>
        /// Only an explicit call frees the native job; from the finalizer the handle is just
        /// cleared. A failed free throws before disposed_ is set, so a later Dispose tries to free
        /// the job again.
        /// </summary>
        public void Dispose(bool explicitCall)
        {
            if (!disposed_)
            {
                if (explicitCall)
                {
                    if (!lib_.free(handle_))
                    {
                        throw new JobException("Cannot free job", 100);
                    }
                }

                handle_ = IntPtr.Zero;
                disposed_ = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// The error-text lookup's own return code is ignored, and an empty string is returned if
        /// it fails.
        /// </summary>
        private string getErrorText()
        {
            string txt = "";
            lib_.getErrorText(handle_, out txt);
            return txt;
        }

        public void setProperty(string key, string value)
        {
            if (!lib_.setProperty(handle_, key, value))
            {
                throw new JobException(getErrorText(), lib_.LastErrorCode);
            }
        }

        /// <summary>
        /// Each read creates a new library instance, which loads the DLL again; the result is an
        /// empty string unless the native call returns 1.
        /// </summary>
        static public string BrewerPrinterName
        {
            get
            {
                var result = "";

                var lib = new AlvavexPdfBrewerApiLibrary();
                lib.getBrewerPrinterName(out result);

                return result;
            }
        }

        public void setProperty(AlvavexProperty prop, string value)
        {
            setProperty(EnumExtensions.GetDescription(prop), value);
        }

        public void setSubProperty(AlvavexProperty prop, AlvavexProperty sub, string value)
        {
            setProperty(EnumExtensions.GetDescription(prop) + "." + EnumExtensions.GetDescription(sub), value);
        }

        /// <summary>
        /// Any nonzero code throws, including the code of the last retry made inside the library.
        /// </summary>
        public string getProperty(string key)
        {
            var res = "";
            var err = lib_.getProperty(handle_, key, out res);
            
            if(err > 0)
            {
                throw new JobException(getErrorText(), err);
            }
            
            return res;
        }

        public string getProperty(AlvavexProperty prop)
        {
            return getProperty(EnumExtensions.GetDescription(prop));
        }

        /// <summary>
        /// A value that does not parse returns defaultValue, but a native failure still throws from
        /// getProperty.
        /// </summary>
        public long getPropertyAsLong(AlvavexProperty prop, long defaultValue = 0)
        {
            var str = getProperty(EnumExtensions.GetDescription(prop));
            var value = (long)-1;
            if (long.TryParse(str, out value))
            {
                return value;
            }

            return defaultValue;
        }

        /// <summary>
        /// Only numbers are parsed: 2 gives true, 0 gives false, and text such as true gives
        /// defaultValue.
        /// </summary>
        public bool getPropertyAsBool(AlvavexProperty prop, bool defaultValue = false)
        {
            var str = getProperty(EnumExtensions.GetDescription(prop));
            var value = (long)-1;
            if (long.TryParse(str, out value))
            {
                return value != 0;
            }

            return defaultValue;
        }


        private IntPtr getHandle()
        {
            if (disposed_)
            {
                throw new JobException("Object was already disposed", 100);
            }

            return handle_;
        }

        /// <summary>
        /// These return false on failure rather than throwing; the native code stays in lib_, and
        /// getError supplies the job's error value.
        /// </summary>
        public bool start()
        {
            return lib_.start(handle_);
        }

        public bool waitFor(uint timeout = 0)
        {
            return lib_.waitFor(handle_, timeout);
        }

        public bool waitForStart(uint timeout = 0)
        {
            return lib_.waitForStarted(handle_, timeout);
        }

        public bool print()
        {
            return lib_.print(handle_);
        }

        public int getError()
        {
            return lib_.getError(handle_);
        }
    }

}
