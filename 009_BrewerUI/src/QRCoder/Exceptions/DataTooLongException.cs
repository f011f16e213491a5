/*
 * Exception for a payload too long to fit in a QR code; its message names the error-correction
 * level, the encoding mode and the byte limit.
 */
using System;

namespace QRCoder.Exceptions
{
    public class DataTooLongException
        : Exception
    {
        public DataTooLongException(string eccLevel, string encodingMode, int maxSizeByte)
            : base($"The payload is too long to fit in a QR-Code at Level {eccLevel} using {encodingMode} encoding. The maximum size allowed is {maxSizeByte} bytes.")
        {
        }
    }
}
