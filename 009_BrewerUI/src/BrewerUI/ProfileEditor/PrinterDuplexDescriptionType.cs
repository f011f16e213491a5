/*
 * Localized description texts for three printer modes. Implicit values 0 to 2 follow the same
 * order as PrinterDuplexType and PrinterDuplexIconType, so one integer names the same mode in all
 * three. Keep the three enums in step when adding or reordering members.
 */
using System;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
    public enum PrinterDuplexDescriptionType
    {
        #region Printer Type
        [LocalizedDescription("ProfileActionPrinterSimpleDescription", typeof(PrinterDuplexDescriptionType))]
        Simple,
        // long edge binding printer type
        [LocalizedDescription("ProfileActionPrinterDuplexLongDescription", typeof(PrinterDuplexDescriptionType))]
        DuplexLong,
        // short edge binding printer type
        [LocalizedDescription("ProfileActionPrinterDuplesShortDescription", typeof(PrinterDuplexDescriptionType))]
        DuplexShort,
        #endregion
    };
}
