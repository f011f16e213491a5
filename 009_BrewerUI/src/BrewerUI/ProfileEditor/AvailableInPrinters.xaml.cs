/*
 * Lets the user choose which local printers on the product's port offer the profile being edited.
 * The view model loads each printer's settings into a PrinterProfileInfo and wraps it in a
 * PrinterProfileInfoStatus that remembers its starting state. If the profile had no earlier
 * modifications, each toggle marks the profile changed or unchanged. On apply, the page first
 * warns when no printer is left. It then writes each toggled printer's AvailableProfiles and, when
 * needed, its SelectedProfile back through the SettingsModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Alvavex.UI.Neo;
using BrewerUI.Localization;

namespace BrewerUI.ProfileEditor
{
    /// <summary>
    /// Interaction logic for AvailableInPrinters.xaml
    /// </summary>
    public partial class AvailableInPrinters : UserControl, IProfilePage
    {
        public AvailableInPrinters(SettingsModel Model, ProfileData Profile)
        {
            this.Model = Model;
            InitializeComponent();
            VM = new AvailableInPrintersViewModel(Model, Profile);
            DataContext = VM;
        }

        public string LocalizedTitle { get { return (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(@"AvailableInPrinters.Title"); } }

        public async Task<bool> ApplyChanges()
        {
            // An empty selection needs confirmation. If the user picks the dialog's second button,
            // nothing is written and false tells the caller the page was not applied.
            if(!VM.HasPrintersAttached)
            {
                if (await DialogOverlay.ShowWarningMessage(Window.GetWindow(this) as WindowNeo, (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(@"AvailableInPrinters.Warning1"), (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(@"AvailableInPrinters.Warning2"), (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(@"AvailableInPrinters.Warning3"), null, null) == DialogOverlayResult.Button2)
                {
                    return false;
                }
            }

            // Reached when at least one printer stays attached, or when the warning returned any
            // result other than the second button.
            VM.ApplyChanges();
            return true;
        }

        private AvailableInPrintersViewModel VM;
        private SettingsModel Model;
    }

    /// <summary>
    /// ViewModel for the AvailableInPrinters page.
    /// </summary>
    internal class AvailableInPrintersViewModel
    {
        private SettingsModel Model;
        private ProfileData Profile;
        /// <summary>
        /// Captured once, before any toggle, so Subscribe can decide whether this page may later
        /// mark the profile unchanged again.
        /// </summary>
        private bool ProfileHadModifications;

        /// <summary>
        /// Printers offering the profile come first, then those hiding it, in the order
        /// FillPrinters adds them.
        /// </summary>
        public ObservableCollection<PrinterProfileInfoStatus> Printers { get; } = new ObservableCollection<PrinterProfileInfoStatus>();

        public AvailableInPrintersViewModel(SettingsModel Model, ProfileData Profile)
        {
            this.Model = Model;
            this.Profile = Profile;
            ProfileHadModifications = Profile.HasModifications();
            FillPrinters();
        }

        public int PrintersAttachedCount
        {
            get
            {
                // Counts the current toggle states, not the stored settings.
                return Printers.Where((P) => P.Enabled).Count();
            }
        }

        public bool HasPrintersAttached
        {
            get
            {
                return PrintersAttachedCount > 0;
            }
        }

        public void ApplyChanges()
        {
            // Only printers whose Enabled differs from their starting state are written; untouched
            // printers keep their stored settings.
            foreach (PrinterProfileInfoStatus Printer in Printers.Where((P) => P.Changed))
            {
                if (Printer.Enabled)
                {
                    /* The profile should be visible from this printer.
                     * This means that it must be added to the printer's AvailableProfiles string array.
                     * If this would make the printer be open to any profile, it is better to remove the
                     * AvailableProfiles key, so that BrewerUI.Printer considers the printer unrestricted.
                     * In turn, this ensures that newly created profiles are automatically attached to it.
                     */
                    var BackendPrinterProfiles = Model.Connector.getSubkeys(@"/Profiles");
                    // This is the same list object held by Printer.Info, so adding the ID also
                    // changes Info.AvailableProfiles for the rest of this view model's life.
                    var Profiles = Printer.Info.AvailableProfiles;
                    Profiles.Add(Profile.ID);
                    // With profiles A, B and C under /Profiles and a list of A plus this profile
                    // B, C is still missing, so "A|B" is written. If nothing is missing, the
                    // DeleteAvailableProfiles property is written instead.
                    if (BackendPrinterProfiles.Except(Profiles).Any())
                    {
                        Model.SetPropertyFullPath(@"/Settings" + Printer.Info.Name + @"/AvailableProfiles", string.Join(@"|", Profiles));
                    }
                    else
                    {
                        Model.SetPropertyFullPath(@"/Settings" + Printer.Info.Name + @"/DeleteAvailableProfiles", "");
                    }
                }
                else
                {
                    /* The profile should not be visible from this printer.
                     * This means that it must be taken off the printer's AvailableProfiles array.
                     * If the array is going to be empty, the AvailableProfiles setting is left empty and
                     * BrewerUI.Printer will consider the printer unrestricted.
                     */
                    List<string> Profiles;
                    // An unrestricted printer has an empty list and offers every profile, so it
                    // starts from all profile keys under /Profiles. For example, with profiles A,
                    // B and C and B hidden, "A|C" is written.
                    if (Printer.Info.IsProfileRestricted)
                    {
                        Profiles = Printer.Info.AvailableProfiles;
                    }
                    else
                    {
                        Profiles = Model.Connector.getSubkeys(@"/Profiles");
                    }
                    Profiles.Remove(Profile.ID);
                    Model.SetPropertyFullPath(@"/Settings" + Printer.Info.Name + @"/AvailableProfiles", string.Join(@"|", Profiles));

                    /* Change the printer's selected profile if the associated preset has been disabled.
                     */
                    if (Printer.Info.SelectedProfile == Profile.ID)
                    {
                        // The new selection is the first remaining profile, or an empty string
                        // when none remains.
                        Model.SetPropertyFullPath(@"/Settings" + Printer.Info.Name + @"/SelectedProfile", Profiles.DefaultIfEmpty("").First());
                    }
                }
            }
        }

        /// <summary>
        /// Appends to Printers and is called only from the constructor; the printer query keeps
        /// only local printers whose port name equals the product port string.
        /// </summary>
        private void FillPrinters()
        {
            /* local printers on the product's port */
            var PrintersFromWin = BrewerUI.Utils.Printers.EnumPrinters(BrewerUI.Utils.Printers.PrinterEnumFlags.PRINTER_ENUM_LOCAL).Where((BrewerUI.Utils.Printers.PRINTER_INFO_2 P) => P.pPortName == @"PdfBrewerPort:").Select((BrewerUI.Utils.Printers.PRINTER_INFO_2 P) => P.pPrinterName);
            var PrintersFromBackend = new List<PrinterProfileInfo> { };
            foreach (string PrinterName in PrintersFromWin)
            {
                PrintersFromBackend.Add(PrinterProfileInfo.LoadPrinterProfileInfo(PrinterName, Model));
            }
            /* split into printers offering the profile and printers hiding it */
            var AvailablePrinters = PrintersFromBackend.Where((P) => !P.IsProfileRestricted || P.AvailableProfiles.Contains(Profile.ID));
            // A printer is offered when its list is empty or names the profile. Except keeps the
            // rest using default equality, which is reference equality here because
            // PrinterProfileInfo overrides no Equals. Membership in each group sets the entry's
            // starting Enabled state.
            var HiddenPrinters = PrintersFromBackend.Except(AvailablePrinters);

            foreach (PrinterProfileInfo Printer in AvailablePrinters)
            {
                Printers.Add(Subscribe(new PrinterProfileInfoStatus(Printer, true)));
            }

            foreach (PrinterProfileInfo Printer in HiddenPrinters)
            {
                Printers.Add(Subscribe(new PrinterProfileInfoStatus(Printer, false)));
            }
        }

        /// <summary>
        /// Returns its argument so it can wrap the construction inline.
        /// </summary>
        private PrinterProfileInfoStatus Subscribe(PrinterProfileInfoStatus Printer)
        {
            /* If profile doesn't have any previous changes, marks the profile as modified
             * if the printer's status changes.
             */
            if (!ProfileHadModifications)
            {
                Printer.PropertyChanged += PrinterEntryChanged;
            }
            return Printer;
        }

        /// <summary>
        /// Checks every printer rather than only the sender. Toggling the last changed printer back
        /// to its starting state therefore marks the profile unchanged again.
        /// </summary>
        private void PrinterEntryChanged(object sender, PropertyChangedEventArgs e)
        {
            if (Printers.Any((P) => P.Changed))
            {
                Profile.SetChanged();
            }
            else
            {
                Profile.SetUnchanged();
            }
        }
    }

    /// <summary>
    /// Snapshot of one printer's profile settings, read from the path formed by appending the
    /// printer name to /Settings.
    /// </summary>
    public class PrinterProfileInfo
    {
        public string Name { get; private set; }
        public bool IsLocked { get; private set; }
        public bool IsFixed { get; private set; }
        public string SelectedProfile { get; private set; }
        public List<string> AvailableProfiles { get; private set; }

        public bool IsNotLocked { get { return !IsLocked; } }

        public PrinterProfileInfo(string Name, bool IsLocked, bool IsFixed, string SelectedProfile, List<string> AvailableProfiles)
        {
            this.Name = Name;
            this.IsLocked = IsLocked;
            this.IsFixed = IsFixed;
            this.SelectedProfile = SelectedProfile;
            this.AvailableProfiles = AvailableProfiles;
        }

        public string GetAvailableProfilesString()
        {
            return string.Join(@"|", AvailableProfiles);
        }

        /// <summary>
        /// An empty list means the printer is unrestricted and offers every profile.
        /// </summary>
        public bool IsProfileRestricted
        {
            get
            {
                return AvailableProfiles.Count > 0;
            }
        }

        /// <summary>
        /// The printer name is appended directly after /Settings. AvailableProfiles is split on
        /// pipes with empty entries dropped, so an empty stored string gives an empty, unrestricted
        /// list.
        /// </summary>
        public static PrinterProfileInfo LoadPrinterProfileInfo(string PrinterName, SettingsModel Model)
        {
            return new PrinterProfileInfo(
                PrinterName,
                (bool)Model.GetPropertyFullPath(@"/Settings" + PrinterName + @"/IsLocked"),
                (bool)Model.GetPropertyFullPath(@"/Settings" + PrinterName + @"/IsFixed"),
                (string)Model.GetPropertyFullPath(@"/Settings" + PrinterName + @"/SelectedProfile"),
                Model.GetPropertyFullPath(@"/Settings" + PrinterName + @"/AvailableProfiles").asString().Split(new string[] { @"|" }, StringSplitOptions.RemoveEmptyEntries).ToList()
            );
        }
    }

    /// <summary>
    /// Simple class to expose profile availability status for a printer.
    /// Is used to know if a profile was or has been modificated.
    /// </summary>
    public class PrinterProfileInfoStatus : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public PrinterProfileInfo Info { get; }

        private bool InternalEnabled;
        /// <summary>
        /// Raises PropertyChanged for Changed, not Enabled, and only when the value actually
        /// differs, because listeners react to the derived Changed state.
        /// </summary>
        public bool Enabled
        {
            get
            {
                return InternalEnabled;
            }
            set
            {
                if (InternalEnabled != value)
                {
                    InternalEnabled = value;
                    PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(@"Changed"));
                }
            }
        }

        private bool OriginalStatus;
        public bool Changed
        {
            get
            {
                // True while the toggle differs from the state given at construction; toggling
                // twice makes it false again.
                return Enabled != OriginalStatus;
            }
        }

        public PrinterProfileInfoStatus(PrinterProfileInfo Info, bool Enabled = true)
        {
            this.Info = Info;
            // Enabled is set before any handler can be attached, so no event fires here;
            // OriginalStatus then records the same value, so Changed starts false.
            this.Enabled = Enabled;
            this.OriginalStatus = Enabled;
        }
    }
}
