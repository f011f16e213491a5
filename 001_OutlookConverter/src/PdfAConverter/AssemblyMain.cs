using System;
using System.Diagnostics.CodeAnalysis;

namespace PdfAConverter {
    /// <summary>
    /// Contains general information about the assembly.
    /// </summary>
    class AssemblyMain
    {
        public const string Copyright = "Copyright ALVAVEX software GmbH ©2015-2019";	// Description about the Copyright for this assembly.
        public const string Version = "1.3.0";	// The full version number for this assembly.
    }
}
