/*
 * Declares an exception type that adds nothing to Exception beyond its three standard
 * constructors.
 */
using System;

namespace AddinRibbon.Exceptions {
  public class CancelException : Exception {
    public CancelException() {
    }

    public CancelException(string message) : base(message) {
    }

    public CancelException(string message, Exception inner) : base(message, inner) {
    }
  }
}
