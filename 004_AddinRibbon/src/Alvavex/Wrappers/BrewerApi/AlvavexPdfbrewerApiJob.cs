/*
 * Wraps one native print job handle from the PDF brewer library. The constructor creates the
 * handle, getters and setters read and write job settings through dotted string keys, and start,
 * waitFor, waitForStart and print drive the job until Dispose frees the handle. The typed getters
 * all go through getProperty and convert its string, falling back to a default value when parsing
 * fails. A static counter, guarded by a shared lock, tracks print calls running across all jobs
 * and threads, so WaitForAllPrints can block until none remain.
 */
using System;
using System.Threading;

namespace Alvavex.Wrappers.BrewerApi
{
    /// <summary>
    /// Wraps a job of the PDF brewer API.
    /// </summary>
    public class AlvavexPdfbrewerApiJob : IDisposable
    {
        /// <summary>
        /// Number of print calls in progress across every job instance; it is read and changed only
        /// while lockObj is held.
        /// </summary>
        private static int activePrints = 0; //<--- shared among thread
        /// <summary>
        /// Monitor that both guards activePrints and signals WaitForAllPrints when the count drops
        /// to zero.
        /// </summary>
        private static readonly object lockObj = new object();

        /// <summary>
        /// Each job owns its own library wrapper, and most native calls for this job pass handle_
        /// through it.
        /// </summary>
        private AlvavexPdfBrewerApiLibrary lib_;

        /// <summary>
        /// Indicates already disposed
        /// </summary>
        private bool disposed_;

        /// <summary>
        /// The handle
        /// </summary>
        private IntPtr handle_ = IntPtr.Zero;


        /// <summary>
        /// Initializes a new instance of the <see cref="AlvavexPdfbrewerApiJob"/> class.
        /// </summary>
        /// <param name="Type">The type.</param>
        /// <exception cref="JobException"></exception>
        public AlvavexPdfbrewerApiJob(int Type = 0)
        {
            lib_ = new AlvavexPdfBrewerApiLibrary();
            handle_ = lib_.create(Type);
            // A zero handle means the native side could not create the job, so construction fails
            // with code 100 and no object is returned.
            if (handle_ == IntPtr.Zero)
            {
                throw new JobException("UnableCreateJob", 100);
            }
        }

        /// <summary>
        /// Finalizes an instance of the <see cref="AlvavexPdfbrewerApiJob"/> class.
        /// </summary>
        ~AlvavexPdfbrewerApiJob()
        {
            // Finalizer path passes false, so the native free call is skipped and only the handle
            // field is cleared.
            Dispose(false);
        }

        /// <summary>
        /// Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged resources.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
        }

        /// <summary>
        /// Releases unmanaged and - optionally - managed resources
        /// </summary>
        /// <param name="explicitCall"><c>true</c> to release both managed and unmanaged resources; <c>false</c> to release only unmanaged resources.</param>
        /// <exception cref="JobException"></exception>
        public void Dispose(bool explicitCall)
        {
            // Once disposal has finished, this guard turns repeated Dispose calls into no-ops.
            if (! this.disposed_)
            {
                if (explicitCall)
                {
                    // If the native free fails, the exception leaves disposed_ false, so a later
                    // Dispose call will try to free the handle again.
                    if (! this.lib_.free(handle_))
                    {
                        throw new JobException("UnableFreeJob", 100);
                    }
                }
                handle_ = IntPtr.Zero;
                this.disposed_ = true;
                // After disposal completes, the finalizer is suppressed, so Dispose(false) never
                // runs afterwards for this object.
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Gets the error text.
        /// </summary>
        /// <returns></returns>
        private string getErrorText()
        {
            string value = "";
            // Asks the library for up to 1024 characters of error text for this handle; the text
            // becomes the message of thrown JobExceptions.
            lib_.getErrorText(handle_,out value,1024);
            return value;
        }
        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <param name="value">The value.</param>
        /// <exception cref="JobException"></exception>
        public void setProperty(string key, string value)
        {
            // Failure is reported with the library's LastErrorCode rather than a returned code,
            // unlike getProperty.
            if (!lib_.setProperty(handle_,key, value))
            {
                uint code = lib_.LastErrorCode;
                throw new JobException( getErrorText(), code);
            }
        }

        public static string BrewerPrinterName { get {

                string value = "";
                var lib_wrapper = new AlvavexPdfBrewerApiLibrary();
                // Static lookup that needs no job handle; each read creates a fresh library
                // wrapper and caps the name at 1024 characters.
                lib_wrapper.getBrewerPrinterName(out value, 1024);
                return value;
            } }

        /// <summary>
        /// Sets the property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="value">The value.</param>
        public void setProperty(AlvavexProperty prop, string value)
        {
            string name = prop.GetDescription();
            setProperty(name, value);
        }

        /// <summary>
        /// Sets the sub property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="sub">The sub.</param>
        /// <param name="value">The value.</param>
        public void setSubProperty(AlvavexProperty prop,AlvavexProperty sub,string value)
        {
            string name = prop.GetDescription();
            // Sub-properties use a dotted key: a parent description A and a sub description B give
            // the key "A.B".
            name += "."+ sub.GetDescription();
            setProperty(name, value);
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="key">The key.</param>
        /// <returns></returns>
        public string getProperty(string key)
        {
            string value = "";
            // Any nonzero return code counts as failure and is thrown together with the error
            // text; zero means value holds the result, up to 1024 characters.
            uint code = lib_.getProperty(handle_, key, out value, 1024);
            if (code > 0)
            {
                throw new JobException(getErrorText(), code);
            }
            return value;
        }

        /// <summary>
        /// Gets the property.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <returns></returns>
        public string getProperty(AlvavexProperty prop)
        {
            string name = prop.GetDescription();
            return getProperty(name);
        }

        /// <summary>
        /// Gets the property as long.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public Int64 getPropertyAsLong(AlvavexProperty prop, Int64 defaultValue = 0)
        {
            Int64 l = -1;
            string value = getProperty(prop.GetDescription());
            // Text that is not a whole number, such as "12.5" or an empty string, yields
            // defaultValue instead of throwing, though native errors still throw from getProperty.
            if (Int64.TryParse(value, out l))
            {
                return l;
            }
            return defaultValue;

        }

        /// <summary>
        /// Gets the property as bool.
        /// </summary>
        /// <param name="prop">The property.</param>
        /// <param name="defaultValue">if set to <c>true</c> [default value].</param>
        /// <returns></returns>
        public bool getPropertyAsBool(AlvavexProperty prop, bool defaultValue = false)
        {
            long l = -1;
            string value = getProperty(prop.GetDescription());
            // Values are read as integers: "0" gives false and "2" gives true, while text like
            // "true" fails parsing and returns defaultValue.
            if (Int64.TryParse(value, out l))
            {
                return l != 0;
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the property as enum.
        /// </summary>
        /// <typeparam name="TEnum">The type of the enum.</typeparam>
        /// <param name="prop">The property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public TEnum getPropertyAsEnum<TEnum>(AlvavexProperty prop, TEnum defaultValue = default(TEnum)) where TEnum : struct
        {

            string value = getProperty(prop.GetDescription());
            TEnum parsedValue;
            // Parsing ignores case, so "portrait" matches a member named Portrait, and
            // Enum.TryParse also accepts numeric strings.
            if (Enum.TryParse<TEnum>(value, true, out parsedValue))
            {
                return parsedValue;   
            }
            return defaultValue;
        }

        /// <summary>
        /// Gets the property as enum.
        /// </summary>
        /// <typeparam name="TEnum">The type of the enum.</typeparam>
        /// <param name="prop">The property.</param>
        /// <param name="defaultValue">The default value.</param>
        /// <returns></returns>
        public TEnum getPropertyAsEnum<TEnum>(string prop, TEnum defaultValue = default(TEnum)) where TEnum : struct
         {
            // Same as the overload above but takes a raw key string, for properties that have no
            // AlvavexProperty member.
            string value = getProperty(prop);
            TEnum parsedValue;
            if (Enum.TryParse<TEnum>(value, true, out parsedValue))
            {
                return parsedValue;
            }
            return defaultValue; 
        }

        /// <summary>
        /// Gets the property as array.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="prop">The property.</param>
        /// <param name="keys">The keys.</param>
        /// <returns></returns>
        public System.Collections.Generic.List<T> getPropertyAsArray<T>(AlvavexProperty prop, params string[] keys) where T : ArrayBase, new()
        {
            System.Collections.Generic.List<T> list = new System.Collections.Generic.List<T>();
            string basekey = prop.GetDescription();
            // The element count comes from the key base + ".count"; a value that is not numeric
            // makes Convert.ToInt32 throw.
            int count = Convert.ToInt32(getProperty(basekey + ".count"));
            for (int i = 0; i < count; ++i)
            {
                T t = new T();
                for (int j = 0; j < keys.Length; ++j)
                {
                    // Each field is read from base.index.field: with keys "a" and "b" and a count
                    // of 2, this reads base.0.a, base.0.b, base.1.a and base.1.b, filling one T
                    // per index.
                    String newkey = basekey + "." + i.ToString() + "." + keys[j];
                    string value = getProperty(newkey);
                    t.setElement(keys[j], value);
                }
                list.Add(t);
            }
            return list;
        }


        /// <summary>
        /// Gets the handle.
        /// </summary>
        /// <returns></returns>
        /// <exception cref="JobException"></exception>
        private IntPtr getHandle()
        {
            if(disposed_)
            {
                throw new JobException("HandleAlreadyDisposed", 100);
            }
            return this.handle_;
        }


        /// <summary>
        /// Executes this instance.
        /// </summary>
        /// <returns></returns>
        public bool execute()
        {
            // Delegates straight to start, so both entry points behave the same.
            return start();


        }

        /// <summary>
        /// Starts this instance.
        /// </summary>
        /// <returns></returns>
        public bool start()
        {
            return lib_.start(handle_);
        }

        /// <summary>
        /// Waits for.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public bool waitFor(uint timeout = 0)
        {
            // Returns the native library's result for this handle and timeout unchanged.
            return lib_.waitFor(handle_,timeout);
        }

        /// <summary>
        /// Waits for start.
        /// </summary>
        /// <param name="timeout">The timeout.</param>
        /// <returns></returns>
        public bool waitForStart(uint timeout = 0)
        {
            return lib_.waitForStarted(handle_, timeout);
        }

        /// <summary>
        /// Prints this instance.
        /// </summary>
        /// <returns></returns>
        public bool print()
        {
            bool result;
            // The counter goes up before the native print call and down after it, and the lock is
            // released in between so other prints and waiters are not blocked while printing runs.
            lock (lockObj) { activePrints++; }

            result = lib_.print(handle_);

            lock (lockObj)
            {
                activePrints--;
                // Only the last print to finish wakes waiters; while other prints remain,
                // WaitForAllPrints keeps sleeping.
                if (activePrints == 0)
                {
                    Monitor.PulseAll(lockObj); // wake WaitForAllPrints()
                }
            }
            return result;
        }

        public static void WaitForAllPrints()
        {
            lock (lockObj)
            {
                // The loop rechecks the count after every wake-up, because another print may have
                // started before this thread got the lock back; with no active prints it returns
                // at once.
                while (activePrints > 0)
                    Monitor.Wait(lockObj); // blocks until pulsed
            }
        }

        /// <summary>
        /// Gets the error.
        /// </summary>
        /// <returns></returns>
        public int getError()
        {
            // Returns the native error code for this handle without throwing.
            return lib_.getError(handle_);
        }

        /// <summary>
        /// Gets or sets the size of the paper.
        /// </summary>
        /// <value>
        /// The size of the paper.
        /// </value>
        public byte PaperSize
        {
            get
            {
                byte size = 0;
                // Paper size reads and writes go through a new library wrapper on each access
                // rather than lib_, while still using this job's handle.
                var lib_wrapper = new AlvavexPdfBrewerApiLibrary();
                lib_wrapper.getPaperSize(handle_, ref size);
                return size;
            }
            set
            {
                byte size = value;
                var lib_wrapper = new AlvavexPdfBrewerApiLibrary();
                lib_wrapper.setPaperSize(handle_, size);
            }
        }
    }
}
