/*
 * Printer modes a profile action can use, with localized labels: simple, and duplex with long or
 * short edge binding. Simple is 0, so an unset value is Simple. The description and icon enums
 * mirror this order, so adding a mode here needs a matching member in each.
 */
using System;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
    public enum PrinterDuplexType
    {
        #region Printer Type
        [LocalizedDescription("ProfileActionPrinterSimple", typeof(PrinterDuplexType))]
        Simple,
        // long edge binding printer type
        [LocalizedDescription("ProfileActionPrinterDuplexLong", typeof(PrinterDuplexType))]
        DuplexLong,
        // short edge binding printer type
        [LocalizedDescription("ProfileActionPrinterDuplesShort", typeof(PrinterDuplexType))]
        DuplexShort
        #endregion
    };
}
