/*
 * Holds the state of the print options page. The constructor copies the stored print settings from
 * SettingsManager into bindable properties, the view edits them, and Save writes them back. The
 * option lists are built once per instance from the feature flags in Manager.Settings.Features.
 * Certified, Urgent, AR and TwoAttempts are coupled: choosing a certified type rewrites priority,
 * receipt notification and delivery attempts, and the three booleans are computed views over those
 * stored values. A combined hash of every saved value is taken after loading and again after each
 * save, and Changed compares the current values against it.
 */
using System;
using System.Collections.ObjectModel;
using Alvavex.Wrappers;
using FensaTo;
using FensaTo.Utils;
using FensaTo.UI.Localization;
using VellatixPrinterSettings = Alvavex.Wrappers.VellatixPrinterSettings;

namespace FensaTo.UI.GlobalSettings
{
    public class PrintSettingsViewModel : ViewModelBase, ISettingsSaver
    {
        /// <summary>
        /// Choice shown for the dispatch date. ASAP pairs with PrintDate set to the current time,
        /// and CUSTOM pairs with a stored date that DateUtils.IsDayClose does not flag.
        /// </summary>
        public enum Dates { ASAP, CUSTOM };
        /// <summary>
        /// Snapshot of GetCurrentHash, retaken at the end of the constructor and after each Save;
        /// it is zero only until the constructor finishes.
        /// </summary>
        private int InitialConfigurationHash = 0;
        private SettingsManager Manager = SettingsManager.Instance;

        /// <summary>
        /// Each list is filled by its static builder when the instance is created, so feature flags
        /// that change later show up only in a newly built view model.
        /// </summary>
        public ObservableCollection<VellatixPrinterSettings.Envelope> AvailableEnvelopes { get; set; } = GetAvailableEnvelopesList();
        public ObservableCollection<VellatixPrinterSettings.Grammage> AvailableGrammages { get; set; } = GetAvailableGrammagesList();
        public ObservableCollection<bool> AvailableDuplex { get; set; } = GetAvailableDuplexList();
        public ObservableCollection<bool> AvailableColor { get; set; } = GetAvailableColorList();
        public ObservableCollection<VellatixPrinterSettings.Certified> AvailableCertified { get; set; } = GetAvailableCertifiedList();
        public ObservableCollection<Dates> AvailableDates { get; set; } = new ObservableCollection<Dates> { Dates.ASAP, Dates.CUSTOM };
        public PrintSettingsViewModel()
        {
            Envelope = Manager.Settings.Envelope;
            Grammage = Manager.Settings.Grammage;
            Duplex = Manager.Settings.Duplex;
            Color = Manager.Settings.Color;
            UseBrewerPrintSettings = Manager.Settings.UseBrewerPrintSettings;
            // Certified is assigned before ReceiptNotification, DeliveryAttempts and Priority
            // because its setter overwrites those three; the next lines restore the stored values,
            // so the setter's defaults never win on load.
            Certified = Manager.Settings.Certified;
            ReceiptNotification = Manager.Settings.ReceiptNotification;
            DeliveryAttempts = Manager.Settings.DeliveryAttempts;
            Priority = Manager.Settings.Priority;
            // A stored date that DateUtils.IsDayClose flags is replaced by the current time and
            // shown as ASAP; any other stored date is kept and shown as CUSTOM.
            if (DateUtils.IsDayClose(Manager.Settings.PrintDate))
            {
                DateSelection = Dates.ASAP;
                PrintDate = DateTime.Now;
            }
            else
            {
                DateSelection = Dates.CUSTOM;
                PrintDate = Manager.Settings.PrintDate;
            }
            // The hash is taken after every assignment, including the replaced date, so just
            // opening the page reports no change even when PrintDate was reset to now.
            InitialConfigurationHash = GetCurrentHash();
        }

        /// <summary>
        /// Holds every envelope value the features enable except AUTO, which is never offered.
        /// </summary>
        private static ObservableCollection<VellatixPrinterSettings.Envelope> GetAvailableEnvelopesList()
        {
            ObservableCollection<VellatixPrinterSettings.Envelope> availableList = new ObservableCollection<VellatixPrinterSettings.Envelope>();
            foreach (VellatixPrinterSettings.Envelope element in Enum.GetValues(typeof(VellatixPrinterSettings.Envelope)))
            {
                if (element != VellatixPrinterSettings.Envelope.AUTO && SettingsManager.Instance.Settings.Features.IsEnvelopeEnabled(element))
                    availableList.Add(element);
            }
            return availableList;
        }

        /// <summary>
        /// Same pattern for grammages with no value excluded; the list is empty if the features
        /// enable none.
        /// </summary>
        private static ObservableCollection<VellatixPrinterSettings.Grammage> GetAvailableGrammagesList()
        {
            ObservableCollection<VellatixPrinterSettings.Grammage> availableList = new ObservableCollection<VellatixPrinterSettings.Grammage>();
            foreach (VellatixPrinterSettings.Grammage element in Enum.GetValues(typeof(VellatixPrinterSettings.Grammage)))
            {
                if (SettingsManager.Instance.Settings.Features.IsGrammageEnabled(element))
                    availableList.Add(element);
            }
            return availableList;
        }

        /// <summary>
        /// Duplex is offered as booleans, false for simplex and true for duplex, added in that
        /// order; the list is empty if neither is enabled.
        /// </summary>
        private static ObservableCollection<bool> GetAvailableDuplexList()
        {
            ObservableCollection<bool> availableList = new ObservableCollection<bool>();
            if (SettingsManager.Instance.Settings.Features.IsSimplexEnabled)
            {
                availableList.Add(false);
            }
            if (SettingsManager.Instance.Settings.Features.IsDuplexEnabled)
            {
                availableList.Add(true);
            }
            return availableList;
        }

        /// <summary>
        /// Same shape for colour: false for black and white, true for colour.
        /// </summary>
        private static ObservableCollection<bool> GetAvailableColorList()
        {
            ObservableCollection<bool> availableList = new ObservableCollection<bool>();
            if (SettingsManager.Instance.Settings.Features.IsBWEnabled)
            {
                availableList.Add(false);
            }
            if (SettingsManager.Instance.Settings.Features.IsColorEnabled)
            {
                availableList.Add(true);
            }
            return availableList;
        }

        private static ObservableCollection<VellatixPrinterSettings.Certified> GetAvailableCertifiedList()
        {
            ObservableCollection<VellatixPrinterSettings.Certified> availableList = new ObservableCollection<VellatixPrinterSettings.Certified>();
            foreach (VellatixPrinterSettings.Certified element in Enum.GetValues(typeof(VellatixPrinterSettings.Certified)))
            {
                if (SettingsManager.Instance.Settings.Features.IsCertifiedEnabled(element))
                    availableList.Add(element);
            }
            return availableList;
        }

        public VellatixPrinterSettings.Envelope Envelope { get; set; }
        public VellatixPrinterSettings.Grammage Grammage { get; set; }
        public bool Duplex { get; set; }
        public bool Color { get; set; }
        public bool UseBrewerPrintSettings { get; set; }
        /// <summary>
        /// Backing store for Certified; the public setter wraps it so side effects run only on a
        /// real change.
        /// </summary>
        private VellatixPrinterSettings.Certified InternalCertified { get; set; }
        public VellatixPrinterSettings.Certified Certified
        {
            get
            {
                return InternalCertified;
            }
            set
            {
                // Assigning the current value again does nothing, so the dependent options are not
                // rewritten and no events are raised.
                if (value != InternalCertified)
                {
                    InternalCertified = value;
                    // NONE clears the receipt notification and sets attempts to 0. THROW_IN keeps
                    // the receipt choice and sets one attempt only with a paper receipt, so PAPER
                    // gives 1 and anything else gives 0. STANDARD forces ETR31 priority, two
                    // attempts and a paper receipt through the Urgent, TwoAttempts and AR setters.
                    // Any other value leaves the dependent options untouched.
                    switch (value)
                    {
                        case VellatixPrinterSettings.Certified.NONE:
                            ReceiptNotification = VellatixPrinterSettings.ReceiptNotification.NONE;
                            DeliveryAttempts = 0;
                            break;
                        case VellatixPrinterSettings.Certified.THROW_IN:
                            DeliveryAttempts = (ReceiptNotification == VellatixPrinterSettings.ReceiptNotification.PAPER)
                                ? 1
                                : 0;
                            break;
                        case VellatixPrinterSettings.Certified.STANDARD:
                            Urgent = false;
                            // TwoAttempts true gives 2 attempts whatever AR is, so setting it
                            // before AR does not change the result.
                            TwoAttempts = true;
                            AR = true;
                            break;
                    }
                    // Raised for every dependent property because DeliveryAttempts is a plain
                    // auto-property and the computed booleans raise nothing on their own; the
                    // attempts change reaches the view through the TwoAttempts event.
                    OnPropertyChanged(nameof(Certified));
                    OnPropertyChanged(nameof(Priority));
                    OnPropertyChanged(nameof(ReceiptNotification));
                    OnPropertyChanged(nameof(AR));
                    OnPropertyChanged(nameof(Urgent));
                    OnPropertyChanged(nameof(TwoAttempts));
                }
            }
        }
        private VellatixPrinterSettings.ReceiptNotification InternalReceiptNotification;
        public VellatixPrinterSettings.ReceiptNotification ReceiptNotification
        {
            get
            {
                return InternalReceiptNotification;
            }
            set
            {
                if (value != InternalReceiptNotification)
                {
                    InternalReceiptNotification = value;
                    OnPropertyChanged(nameof(ReceiptNotification));
                }
            }
        }
        /// <summary>
        /// Has no change notification of its own; the view learns of changes only through
        /// TwoAttempts events.
        /// </summary>
        public int DeliveryAttempts { get; set; }
        private VellatixPrinterSettings.Priority InternalPriority;
        public VellatixPrinterSettings.Priority Priority
        {
            get
            {
                return InternalPriority;
            }
            set
            {
                if (value != InternalPriority)
                {
                    InternalPriority = value;
                    OnPropertyChanged(nameof(Priority));
                }
            }
        }

        public Dates DateSelection { get; set; }
        /// <summary>
        /// Date offered to the view alongside PrintDate. When PrintDate is close, it returns the
        /// first day past DateUtils.DaysMargin instead; for example, with a margin of 2 it returns
        /// now plus 3 days.
        /// </summary>
        public DateTime PrintDateAux
        {
            get
            {
                if (DateUtils.IsDayClose(PrintDate))
                {
                    return DateTime.Now.AddDays(DateUtils.DaysMargin + 1);
                }
                return PrintDate;
            }
            set
            {
                // Writing a close date collapses PrintDate to the current time, the same way the
                // constructor treats an ASAP date; later dates are stored as given.
                if (DateUtils.IsDayClose(value))
                {
                    PrintDate = DateTime.Now;
                }
                else
                {
                    PrintDate = value;
                }
                // Only PrintDateAux is raised here; PrintDate raises its own event from its setter
                // when the value differs.
                OnPropertyChanged(nameof(PrintDateAux));
            }
        }
        private DateTime InternalPrintDate;
        public DateTime PrintDate
        {
            get
            {
                return InternalPrintDate;
            }
            set
            {
                if (InternalPrintDate != value)
                {
                    InternalPrintDate = value;
                    OnPropertyChanged(nameof(PrintDate));
                }
            }
        }

        /// <summary>
        /// Computed from Priority: true means WITHIN_24H, and clearing it sets ETR31 rather than
        /// restoring any earlier priority.
        /// </summary>
        public bool Urgent
        {
            get
            {
                return Priority == VellatixPrinterSettings.Priority.WITHIN_24H;
            }
            set
            {
                Priority = (value)
                    ? VellatixPrinterSettings.Priority.WITHIN_24H
                    : VellatixPrinterSettings.Priority.ETR31;
            }
        }
        /// <summary>
        /// Computed from ReceiptNotification: true is PAPER and false is NONE, so clearing it also
        /// drops any other notification kind.
        /// </summary>
        public bool AR
        {
            get
            {
                return ReceiptNotification == VellatixPrinterSettings.ReceiptNotification.PAPER;
            }
            set
            {
                ReceiptNotification = (value)
                    ? VellatixPrinterSettings.ReceiptNotification.PAPER
                    : VellatixPrinterSettings.ReceiptNotification.NONE;
            }
        }
        /// <summary>
        /// True exactly when DeliveryAttempts is 2. Clearing it falls back to 1 with a paper
        /// receipt or 0 without one; for example, AR true with TwoAttempts set to false gives 1.
        /// </summary>
        public bool TwoAttempts
        {
            get
            {
                return DeliveryAttempts == 2;
            }
            set
            {
                DeliveryAttempts = (value)
                    ? 2
                    : (AR)
                        ? 1
                        : 0;
            }
        }

        /// <summary>
        /// Detects edits by comparing the current hash with the snapshot, so changing a value and
        /// then setting it back reports no change.
        /// </summary>
        public bool Changed()
        {
            return GetCurrentHash() != InitialConfigurationHash;
        }
        /// <summary>
        /// Writes every option, including a PrintDate that may have been reset to now, then retakes
        /// the snapshot so the next Changed call compares against what was just saved.
        /// </summary>
        public void Save()
        {
            Manager.Settings.Envelope = Envelope;
            Manager.Settings.Grammage = Grammage;
            Manager.Settings.Duplex = Duplex;
            Manager.Settings.Color = Color;
            Manager.Settings.UseBrewerPrintSettings = UseBrewerPrintSettings;
            Manager.Settings.Certified = Certified;
            Manager.Settings.ReceiptNotification = ReceiptNotification;
            Manager.Settings.DeliveryAttempts = DeliveryAttempts;
            Manager.Settings.Priority = Priority;
            Manager.Settings.PrintDate = PrintDate;
            InitialConfigurationHash = GetCurrentHash();
        }

        /// <summary>
        /// Position-weighted combination of the hash codes of the values Save writes; DateSelection
        /// and the derived booleans are not included.
        /// </summary>
        private int GetCurrentHash()
        {
            return (Envelope, Grammage, Duplex, Color, UseBrewerPrintSettings, Certified,
                ReceiptNotification, DeliveryAttempts, Priority, PrintDate).GetHashCode();
        }
    }
}
