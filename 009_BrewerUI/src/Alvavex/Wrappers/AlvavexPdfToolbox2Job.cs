using System;
using System.Threading;

using System.Windows;

namespace Alvavex.Wrappers
{
    /// <summary>
    /// ALVAVEX PdfToolbox job
    /// </summary>
    public class AlvavexPdfToolbox2Job : IDisposable
    {
        /// <summary>
        /// Library singleton, shared by every job in the process.
        /// </summary>
        private AlvavexPdfToolbox2Library lib_ = null;

        /// <summary>
        /// Number of job objects sharing the same native handle.
        /// </summary>
        private sealed class HandleCount { public int Count = 1; }

        private HandleCount count_ = new HandleCount();

        /// <summary>
        /// Creates a new ALVAVEX PdfToolbox Job.
        /// </summary>
        public AlvavexPdfToolbox2Job()
        {
            // Creating the job fails with code 100 when the native call returns non-zero or gives
            // back a null handle.
            lib_ = AlvavexPdfToolbox2Library.Instance;

            // Alvavex_PDFToolbox_Job_Create(&jobHandle)
            uint result = lib_.createJob(ref handle_);
            if (result != 0)
            {
                throw new JobException("Unable to create job.", 100);
            }

            // Invalid handle
            if (handle_ == IntPtr.Zero)
                throw new JobException("Job handle is null (Second check, after DLL call).", 100);

            // Set library bitness in job
            SetProperty(AlvavexProperty.LibraryNameSuffix, lib_.Suffix);
        }

        /// <summary>
        /// Copy constructor.
        /// Use to create a AlvavexPdfToolbox2 instance from another instance.
        /// </summary>
        /// <param name="Job"></param>
        public AlvavexPdfToolbox2Job(AlvavexPdfToolbox2Job Job)
        {
            // Both objects now hold the same handle; it is freed when the last of them is disposed.
            lib_ = Job.lib_;
            handle_ = Job.handle_;
            count_ = Job.count_;
            Interlocked.Increment(ref count_.Count);
        }

        /// <summary>
        /// The finalizer frees the native job when it is not disposed explicitly.
        /// </summary>
        ~AlvavexPdfToolbox2Job()
        {
            Dispose(false);
        }

        private IntPtr handle_ = IntPtr.Zero;
        private bool disposed_ = false;

        /// <summary>
        /// Releases all resources used by this AlvavexPdfToolbox2Job.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Do not call before using the job again!<br/>
        /// </summary>
        public void Dispose(bool explicitCall)
        {
            // Makes repeated Dispose calls do nothing, which the in-memory helpers rely on when
            // they dispose inside a using block.
            if (disposed_) return;

            if (handle_ != IntPtr.Zero && Interlocked.Decrement(ref count_.Count) == 0)
            {
                // Alvavex_PDFToolbox_Job_Free(&jobHandle)
                lib_.freeJob(ref handle_);
            }

            // Set handle null for debugging
            handle_ = IntPtr.Zero;
            disposed_ = true;

            // This object will be cleaned up by the Dispose method.
            // Therefore, you should call GC.SupressFinalize to
            // take this object off the finalization queue
            // and prevent finalization code for this object
            // from executing a second time.
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// <p>This method performs the conversion. You can call the job with Execute several times converting different input documents.</p>
        /// <p>The properties are valid for each execution, until a new property is set.</p>
        /// </summary>
        public void Execute()
        {
            // Calls use handle_ directly and not getHandle, so a disposed job passes a zero handle
            // to the library rather than throwing JobException.
            uint err = lib_.execute(handle_);
            if (err > 0)
            {
                throw new JobException(getErrorText(), err);
            }
            return;
        }

        //Same as Execute() but does not throw
        public uint ExecuteNoThrow()
        {
            return lib_.execute(handle_);
        }

        /// <summary>
        /// Returns version number of ALVAVEX PdfToolbox.
        /// </summary>
        /// <returns>The version number of ALVAVEX PdfToolbox.</returns>
        public uint GetVersion()
        {
            return lib_.getVersion();
        }

        /// <summary>
        /// Get the last error text.
        /// </summary>
        /// <returns></returns>
        public string getErrorText()
        {
            string result = "";
            // The error text is limited to a 1024-character buffer.
            lib_.getErrorText(handle_, out result, 1024);
            return result;
        }

        /// <summary>
        /// Set a job property.
        /// </summary>
        /// <param name="key">The key of the property.</param>
        /// <param name="value">The value of the property.</param>
        public void SetProperty(string key, string value)
        {
            uint err = lib_.setProperty(handle_, key, value);
            if (err > 0)
            {
                // The exception message includes the value, so secret values such as license keys
                // or passwords end up in the exception text.
                throw new JobException("Unable to set " + key + " to " + value + ": " + getErrorText(), err);
            }
            return;
        }

        /// <summary>
        /// Set a job property.
        /// </summary>
        /// <param name="prop">The property enum.</param>
        /// <param name="value">The value of the property.</param>
        public void SetProperty(AlvavexProperty prop, string value)
        {
            SetProperty(prop.GetDescription(), value);
        }

        /// <summary>
        /// Set a job compound property made of a main and a sub property.
        /// </summary>
        /// <param name="prop">The property enum.</param>
        /// <param name="sub">The sub property enum.</param>
        /// <param name="value">The value of the property.</param>
        public void SetSubProperty(AlvavexProperty prop, AlvavexProperty sub, string value)
        {
            // Builds a compound key "main[sub" with no closing bracket; the same form is used by
            // GetSubProperty.
            SetProperty(prop.GetDescription() + "[" + sub.GetDescription(), value);
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="key">Key of the property.</param>
        /// <returns>The value of the property.</returns>
        public string GetProperty(string key)
        {
            string result = "";
            // Values are read through a 1024-character buffer, so longer values such as hOCR or
            // JSON output may come back cut off, depending on the library.
            uint err = lib_.getProperty(handle_, key, out result, 1024);
            if (err > 0)
            {
                throw new JobException("Unable to get " + key + ": " + getErrorText(), err);
            }
            return result;
        }

        /// <summary>
        /// Gets the value of a property.
        /// </summary>
        /// <param name="prop">The property to get.</param>
        /// <returns>The value of the property.</returns>
        public string GetProperty(AlvavexProperty prop)
        {
            return GetProperty(prop.GetDescription());
        }

        public string GetSubProperty(AlvavexProperty prop, AlvavexProperty subprop)
        {
            return GetProperty(prop.GetDescription() + "[" + subprop.GetDescription());
        }


        /// <summary>
        /// Gets the value of a property converted to long.
        /// </summary>
        /// <param name="prop">The property to get.</param>
        /// <returns>The value of the property, defaultValue if invalid.</returns>
        public long GetPropertyAsLong(AlvavexProperty prop, long defaultValue = 0)
        {
            // An empty or non-numeric value gives defaultValue rather than an error.
            long result = -1;
            if (long.TryParse(GetProperty(prop.GetDescription()), out result))
                return result;
            else
                return defaultValue;
        }

        /// <summary>
        /// Gets the value of a property converted to bool.
        /// True if the value is a nonzero number, false if it is zero.
        /// </summary>
        /// <param name="prop">The property to get.</param>
        /// <returns>The value of the property, defaultValue if invalid.</returns>
        public bool GetPropertyAsBool(AlvavexProperty prop, bool defaultValue = false)
        {
            // Only numeric text is understood: "0" is false and any other number is true, while
            // text such as "true" gives defaultValue.
            long result = -1;
            if (long.TryParse(GetProperty(prop.GetDescription()), out result))
                return result != 0;
            else
                return defaultValue;
        }

        /// <summary>
        /// Gets text version of ALVAVEX PdfToolbox, e.g. "5.9.9.0". 
        /// </summary>
        /// <returns>The version as a dotted version text.</returns>
        public string GetVersionText()
        {
            return lib_.getVersionText();
        }

        /// <summary>
        /// Gets the handle and checks if it is disposed. Use only internally.
        /// </summary>
        /// <returns>The job's handle.</returns>
        private IntPtr getHandle()
        {
            if (disposed_)
                throw new JobException("Job is disposed!", 100);

            return handle_;
        }
    }
}
