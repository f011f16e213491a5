/*
 * Wraps one job handle of the native text toolbox. The constructor creates the handle through the
 * shared TextToolboxLibrary.Instance. Callers then set properties, execute, and read properties
 * back, and finally dispose to free the handle. Nonzero native results become exceptions carrying
 * localized messages, except in ExecuteNoThrow and in GetProperty, which returns an empty string
 * on failure.
 */
using System;

namespace Alvavex.Wrappers
{
    public class TextToolboxJob : IDisposable
    {
        private bool Disposed = false;

        private TextToolboxLibrary Library;

        private IntPtr Handle = IntPtr.Zero;

        public TextToolboxJob()
        {
            Library = TextToolboxLibrary.Instance;

            // CreateJob writes the new handle through the ref argument. A nonzero result and a
            // zero handle are both treated as failure.
            uint Result = Library.CreateJob(ref Handle);
            if (Result != 0)
            {
                throw new Exception(Localization.TEXT_TOOLBOX_ERROR_CREATE);
            }
            if (Handle == IntPtr.Zero)
            {
                throw new Exception(Localization.TEXT_TOOLBOX_ERROR_NULL_HANDLE);
            }
        }

        /// <summary>
        /// Runs Dispose from the finalizer; a failing free is ignored there, as an exception on the
        /// finalizer thread would end the process.
        /// </summary>
        ~TextToolboxJob()
        {
            try
            {
                Dispose();
            }
            catch (Exception)
            {
            }
        }

        public void Dispose()
        {
            // The Disposed flag makes repeated calls do nothing. If the constructor threw while
            // reading Instance, Library is still null when the finalizer runs, and freeing is
            // skipped.
            if (!Disposed && Library != null)
            {
                uint Result = Library.FreeJob(ref Handle);
                // On a failed free, Disposed stays false and finalization is not suppressed, so a
                // later Dispose call or the finalizer tries to free the handle again.
                if (Result != 0)
                {
                    throw new Exception(Localization.TEXT_TOOLBOX_ERROR_FREE);
                }

                Handle = IntPtr.Zero;
                Disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Returns the native status unchanged. Execute treats 0 as success and any other value as
        /// an error.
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
                throw new Exception(string.Format(Localization.TEXT_TOOLBOX_ERROR_EXECUTE, Result));
            }
        }

        public void SetProperty(TextToolboxProperty Name, string Value)
        {
            SetProperty(Name.ToString(), Value);
        }
        /// <summary>
        /// Joins the enum member names with an underscore, so members A and B address the property
        /// "A_B". The matching GetProperty overload builds names the same way.
        /// </summary>
        public void SetProperty(TextToolboxProperty Name1, TextToolboxProperty Name2, string Value)
        {
            SetProperty(Name1.ToString() + "_" + Name2.ToString(), Value);
        }
        public void SetProperty(string Name, string Value)
        {
            uint Result = Library.SetProperty(Handle, Name, Value);
            if (Result != 0)
            {
                throw new Exception(string.Format(Localization.TEXT_TOOLBOX_ERROR_SET_PROPERTY, Name, Value, Result));
            }
        }
        public string GetProperty(TextToolboxProperty Name)
        {
            return GetProperty(Name.ToString());
        }
        public string GetProperty(TextToolboxProperty Name1, TextToolboxProperty Name2)
        {
            return GetProperty(Name1.ToString() + "_" + Name2.ToString());
        }
        /// <summary>
        /// Returns an empty string when the native call fails with anything other than a too-small
        /// buffer.
        /// </summary>
        public string GetProperty(string Name)
        {
            return Library.GetProperty(Handle, Name);
        }
    }
}
