/*
 * Workflow card "Printer": on while the Print bit of the profile's OcrActions mask is set; switching it
 * sets or clears only that bit.
 */
using BrewerUI.Properties;
using System;
using System.Windows.Controls;

namespace BrewerUI.ProfileEditor {
    public class WorkflowPrinterViewModel : ViewModelBase, ICard {

        public const String TitleKey = "WorkflowPrinter";
        public const String DescriptionKey = "WorkflowPrinterDescription";

        private readonly SettingsModel Model;
        private PageWorkflowPrinter InternalView;

        public WorkflowPrinterViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        public Setting Setting => new Setting(TitleKey, DescriptionKey, '\uE749');

        public bool IsActive {
            get { return Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>().HasFlag(ActionMask.Print); }
            set {
                int Mask = (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>();
                Model.SetProperty(Settings.Default.OcrActions, value ? Mask | (int)ActionMask.Print : Mask & ~(int)ActionMask.Print);
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get { return true; } set { } }

        public string CurrentUnhandledFormat => Settings.Default.Empty;

        public bool Handles(Enum format) {
            return true;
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

        public UserControl View => InternalView ?? (InternalView = new PageWorkflowPrinter(this));

        public override String LocalizedTitle => Localization.PublicVoidProxyElements.Peek(TitleKey);
    }
}
