/*
 * Workflow card "Printer": on while the Print bit of the profile's OcrActions mask is set.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowPrinterViewModel : WorkflowActionCardViewModel {

        private PageWorkflowPrinter InternalView;

        public WorkflowPrinterViewModel(SettingsModel Model)
            : base(Model, ActionMask.Print, "WorkflowPrinter", "WorkflowPrinterDescription", '\uE749') {
        }

        public SettingsConnector Connector => Model.Connector;

        public PrinterSelection PrinterSelection {
            get { return Model.GetProperty("PrinterSelection").asEnum<PrinterSelection>(); }
            set { Model.SetProperty("PrinterSelection", (int)value); OnPropertyChanged(); }
        }

        public string PrinterName {
            get { return Model.GetProperty("PrinterName").asString(); }
            set { Model.SetProperty("PrinterName", value); OnPropertyChanged(); }
        }

        /// <summary>
        /// The printer as the card shows it: the chosen name, or the localized selection mode.
        /// </summary>
        public string LocalizedPrinter => PrinterSelection == PrinterSelection.PrinterSelected ? PrinterName : EnumUtils.GetEnumDescription(PrinterSelection);

        public PrinterDuplexType SelectedPrinterSupportsDuplexOption {
            get { return Model.GetProperty("PrinterDuplex").asEnum<PrinterDuplexType>(); }
            set { Model.SetProperty("PrinterDuplex", (int)value); OnPropertyChanged(); }
        }

        /// <summary>
        /// The duplex choices in PrinterDuplexType order, each by its localized name.
        /// </summary>
        public List<PrinterDuplexOption> DuplexOptions => EnumUtils.GetObservableEnumT<PrinterDuplexType>().Select(D => new PrinterDuplexOption(D)).ToList();

        public override UserControl View => InternalView ?? (InternalView = new PageWorkflowPrinter(this));
    }

    /// <summary>
    /// One duplex choice: the type whose number PrinterDuplex stores, and its localized name.
    /// </summary>
    public class PrinterDuplexOption {
        public PrinterDuplexOption(PrinterDuplexType Duplex) {
            LocalizationDuplexNumber = Duplex;
        }

        public PrinterDuplexType LocalizationDuplexNumber { get; }

        public string LocalizationDuplexString => LocalizationDuplexNumber.GetEnumDescription();
    }
}
