using System.Linq;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Threading;
using BrewerUI.Localization;
using BrewerUI.Utils;

namespace BrewerUI.ProfileEditor
{
    #region Enums
    /// <summary>
    /// Implicit values from zero; PrinterDefault is the default for an unset value.
    /// </summary>
    public enum PrinterSelection
    {
        // default system printer
        [LocalizedDescription("ProfileActionPrinterDefault", typeof(PrinterSelection))]
        PrinterDefault,
        // choose a printer from the system printer-dialog
        [LocalizedDescription("ProfileActionPrinterDialog", typeof(PrinterSelection))]
        PrinterDialog,
        // choose one of the printer from the brewer-dialog
        [LocalizedDescription("ProfileActionPrinterSelected", typeof(PrinterSelection))]
        PrinterSelected
    };
    #endregion
}
