/*
 * Exception subtype offering the three standard constructors, each passing its arguments on to
 * Exception.
 */
using System;

namespace AddinRibbon.Exceptions
{
    public class CancelException : Exception
    {
        public CancelException() : base()
        { }
        public CancelException(string message) : base(message)
        { }
        public CancelException(string message, Exception inner) : base(message, inner)
        { }
    }
}
