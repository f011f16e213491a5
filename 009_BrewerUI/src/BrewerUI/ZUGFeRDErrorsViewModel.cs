/*
 * The e-invoice validation errors that ZUGFeRDErrors lists: the engine hands one error a line,
 * and in colors one kind a line ("W..." for a warning, anything else an error).
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace BrewerUI
{
    public enum InvoiceErrorType
    {
        Error,
        Warning
    }

    public class ZUGFeRDError
    {
        public string Message { get; set; }
        public InvoiceErrorType Type { get; set; }
    }

    public class ZUGFeRDErrorsViewModel
    {
        private static readonly char[] LineSeparators = { '\r', '\n' };

        public List<ZUGFeRDError> Errors { get; }

        public ZUGFeRDErrorsViewModel(string errors, string colors)
        {
            string[] Kinds = (colors ?? "").Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries);
            Errors = (errors ?? "").Split(LineSeparators, StringSplitOptions.RemoveEmptyEntries)
                .Select((Message, Index) => new ZUGFeRDError
                {
                    Message = Message,
                    Type = Index < Kinds.Length && Kinds[Index].Trim().StartsWith("W", StringComparison.OrdinalIgnoreCase)
                        ? InvoiceErrorType.Warning : InvoiceErrorType.Error
                })
                .ToList();
        }
    }
}
