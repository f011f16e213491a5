using System;

namespace Alvavex.Wrappers
{
    /// <summary>
    /// Exception thrown for error states in the PdfModule
    /// </summary>
    public class JobException : Exception
    {
        private UInt32 errorCode_;

        /// <summary> Constructor </summary>
        /// <param name="error">String describing the error</param>
        public JobException(string error, UInt32 errorCode) : base(error)
        {
            this.errorCode_ = errorCode;
        }

        /// <summary>
        /// Property indicating the cause of the error
        /// </summary>
        public UInt32 ErrorCode
        {
            get { return errorCode_;  }
        }
    }
}
