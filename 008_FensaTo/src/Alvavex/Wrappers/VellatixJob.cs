/*
 * Holds the string names passed to the native job library and wraps one native job handle. A job
 * is created in the constructor through the shared VellatixLibrary, filled through SetProperty,
 * run with Execute and read back through GetProperty. The native calls report failure as a nonzero
 * code. The wrapper turns such codes into exceptions, except in ExecuteNoThrow and GetProperty.
 * Dispose or the finalizer releases the handle.
 */
using System;

namespace Alvavex.Wrappers
{
    public static class VellatixServerExceptions
    {
        public static string Type = "type";
        public static string Params = "params";
        public static string CheckMaskViolationException = "CheckMaskViolationException";
        public static string SettingCombinationViolationException = "SettingCombinationViolationException";
    }

    public static class VellatixOperations
    {
        public static string Login = "Login";
        public static string Upload = "Upload";
        public static string GetSettings = "GetSettings";
        public static string SetSettings = "SetSettings";
        public static string Remove = "Remove";
    }

    public static class VellatixProperties
    {
        public static string Unknown = "Unknown";
        public static string ErrorCode = "ErrorCode";
        public static string ErrorMessage = "ErrorMessage";

        public static string InputFilename = "InputFilename";
        public static string TraceFilename = "TraceFilename";

        public static string Username = "Username";
        public static string Password = "Password";
        public static string JobID = "JobID";
        public static string Price = "Price";
        public static string Grammage = "Grammage";
        public static string Envelope = "Envelope";
        public static string Color = "Color";
        public static string Duplex = "Duplex";
        public static string PrintAt = "PrintAt";
        public static string Operation = "Operation";
        public static string Authorization = "Authorization";
        public static string BaseURL = "BaseURL";
        public static string ProxyType = "ProxyType";
        public static string ProxyHost = "ProxyHost";
        public static string ProxyPort = "ProxyPort";
        public static string ProxyUserName = "ProxyUserName";
        public static string ProxyPassword = "ProxyPassword";
        public static string FilePtr = "FilePtr";
        public static string FileSize = "FileSize";
        public static string LastServerReply = "LastServerReply";
        public static string Threads = "Threads";
        public static string IsTestAccount = "IsTestAccount";
        public static string Description = "Description";
        public static string Certified = "Certified";
    }

    public class VellatixJob : IDisposable
    {
        private bool Disposed = false;
        private VellatixLibrary Library;
        private IntPtr Handle = IntPtr.Zero;

        /// <summary>
        /// Reading Instance can throw DllNotFoundException. Both checks here mean that a job which
        /// is constructed always holds a nonzero handle.
        /// </summary>
        public VellatixJob()
        {
            Library = VellatixLibrary.Instance;
            if(Library.CreateJob(ref Handle) != 0)
            {
                throw new Exception("Cannot create job");
            }
            else if(Handle == IntPtr.Zero)
            {
                throw new Exception("Job handle corrupted");
            }
        }

        ~VellatixJob()
        {
            // Runs only when Dispose never succeeded, because a successful Dispose suppresses
            // finalization.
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
            // Disposed is set only after FreeJob returns 0. A failed free throws and leaves the
            // job undisposed, so a later call tries again.
            if(!Disposed && Library != null)
            {
                if (Library.FreeJob(ref Handle) != 0)
                {
                    throw new Exception("Cannot free job");
                }
                Handle = IntPtr.Zero;
                Disposed = true;
                GC.SuppressFinalize(this);
            }
        }

        /// <summary>
        /// Returns the raw library code, where 0 means success, for callers that check it
        /// themselves.
        /// </summary>
        public uint ExecuteNoThrow()
        {
            return Library.Execute(Handle);
        }

        public void Execute()
        {
            uint Result = Library.Execute(Handle);
            if(Result != 0)
            {
                throw new Exception(String.Format("Execute failed with error: {0}", Result));
            }
        }

        /// <summary>
        /// Any nonzero code becomes an exception whose message holds the name, the value (masked
        /// for passwords) and the code.
        /// </summary>
        public void SetProperty(string Name, string Value)
        {
            uint Result = Library.SetProperty(Handle, Name, Value);
            if(Result != 0)
            {
                string Shown = (Name == VellatixProperties.Password || Name == VellatixProperties.ProxyPassword) ? "***" : Value;
                throw new Exception(String.Format("Cannot set property {0} with value {1}, error: {2}", Name, Shown, Result));
            }
        }

        public string GetProperty(string Name)
        {
            // Starts with room for 1024 characters and lets the library grow the buffer. Other
            // errors come back as an empty string, so an empty result can mean either a failure or
            // an empty value.
            return Library.GetProperty(Handle, Name, 1024);
        }
    }
}
