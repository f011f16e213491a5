/*
 * Icons for three printer modes, with each Description holding one escaped character. Implicit
 * values 0 to 2 follow the same member order as PrinterDuplexType and
 * PrinterDuplexDescriptionType, so one integer selects matching entries across them.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
    public enum PrinterDuplexIconType
    {
        #region Printer Type
        [Description("\xF584")]
        Simple,
        // long edge binding printer type
        [Description("\xF586")]
        DuplexLong,
        // short edge binding printer type
        [Description("\xF588")]
        DuplexShort
        #endregion
    };
}
