/*
 * Two WPF settings controls share one SettingsModel. SettingsAddins reads each Office add-in's
 * state from the LocalMachine registry into its checkboxes. A checkbox change or an Enable/Disable
 * all click goes through SetAddinState. It builds a command line and starts an external executable
 * whose path joins a connector property with the suffix from GetExtension. It waits for that
 * process to exit, then re-reads the registry so the boxes show the real outcome, while the shared
 * UpdateUI flag stops those programmatic IsChecked changes from re-entering SetAddinState.
 * SettingsTheme checks the radio button that matches the stored theme property, and on a click it
 * writes the new key back and passes the connector to BrewerUi.AdaptUIColor.
 */
using BrewerUI.GlobalSettings;
using Alvavex.UI.Neo;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for SettingsAddins.xaml
    /// </summary>
    public partial class SettingsAddins : UserControl
    {
        /// <summary>
        /// Gives access to Connector, whose property supplies the folder part of the helper
        /// executable's path.
        /// </summary>
        private SettingsModel Model;

        // Field to track the beta extension
        private static string BetaExtension;

        // Field to allow UI update
        public bool UpdateUI = true;

        // Define a dictionary to map Office apps to registry paths
        private Dictionary<OfficeAddin, List<string>> AddinRegistryMap = new Dictionary<OfficeAddin, List<string>>
        {
            { OfficeAddin.Word, new List<string> { ala.bat.UE() } },
            { OfficeAddin.Excel, new List<string> { ala.bat.Ue() } },
            { OfficeAddin.PowerPoint, new List<string> { ala.bat.UF() } },
            { OfficeAddin.Outlook, new List<string> { ala.bat.Uf() } },
        };

        // Enum for Office Addin types
        private enum OfficeAddin
        {
            Word,
            Excel,
            PowerPoint,
            Outlook,
            /// <summary>
            /// All has no entry in AddinRegistryMap; it selects the shared argument suffix and a
            /// refresh of all four checkboxes.
            /// </summary>
            All
        }

        // Constructor
        public SettingsAddins(SettingsModel Model)
        {
            this.Model = Model;
            // InitializeComponent must run first, because it creates the checkbox fields assigned
            // below.
            InitializeComponent();

            // Disable tracking
            UpdateUI = false;

            // Set initial state of checkboxes
            SettingsAddinsMSWordAddin.IsChecked = IsAddinEnabled(OfficeAddin.Word);
            // Setting IsChecked to true raises Checked, which calls SetAddinState; with UpdateUI
            // false that call returns at once, so opening the page never starts the helper.
            SettingsAddinsMSExcelAddin.IsChecked = IsAddinEnabled(OfficeAddin.Excel);
            SettingsAddinsMSPowerPointAddin.IsChecked = IsAddinEnabled(OfficeAddin.PowerPoint);
            SettingsAddinsMSOutlookAddin.IsChecked = IsAddinEnabled(OfficeAddin.Outlook);

            // Allow tracking
            UpdateUI = true;
        }

        // Add In check / uncheck functions
        private void SetAddinState(OfficeAddin OfficeAddin, bool Status)
        {
            // This guards against re-entry: the refresh at the end assigns IsChecked, which fires
            // the Checked/Unchecked handlers again, and those calls return here instead of
            // starting another process.
            if (!UpdateUI)
            {
                return;
            }
            UpdateUI = false;

            // Determine the operation type based on the checkbox state
            string OpP = Status ? ala.bat.bV() : ala.bat.cU();

            // Build the command based on whether the Add-in specified or "All"
            string Argument = ala.bat.UG();

            // Argument is the prefix from ala.bat.UG() plus one suffix per app; All and any other
            // value take the default suffix.
            switch (OfficeAddin)
            {
                case SettingsAddins.OfficeAddin.Word:
                    Argument += ala.bat.Ug();
                    break;
                case SettingsAddins.OfficeAddin.Excel:
                    Argument += ala.bat.UH();
                    break;
                case SettingsAddins.OfficeAddin.PowerPoint:
                    Argument += ala.bat.Uh();
                    break;
                case SettingsAddins.OfficeAddin.Outlook:
                    Argument += ala.bat.UI();
                    break;
                case SettingsAddins.OfficeAddin.All:
                default:
                    Argument += ala.bat.Ui();
                    break;
            }

            // Run the external executable to change the add-in state
            try
            {
                ProcessStartInfo processStartInfo = new ProcessStartInfo();
                // The executable path is the connector property followed by three joined strings
                // with GetExtension() in the middle, so an assembly whose file name carries an
                // underscore suffix starts a helper path containing that suffix.
                processStartInfo.FileName = Model.Connector.getProperty(new string[] { ala.bat.tZ() }) + ala.bat.tz() + GetExtension() + ala.bat.UA();
                // The order is the app part, then the separator from ala.bat.at(), then OpP, which
                // was chosen from Status.
                processStartInfo.Arguments = Argument + ala.bat.at() + OpP;
                processStartInfo.Verb = ala.bat.UB();
                using (Process process = Process.Start(processStartInfo))
                {
                    // WaitForExit blocks the UI thread until the helper ends, so the registry read
                    // below runs after the helper has finished.
                    process.WaitForExit();
                }

            }
            catch
            {
                // Ignore errors if the executable fails to run
            }

            // Refresh the checkbox states
            switch (OfficeAddin)
            {
                // The registry decides each box, not Status: if the helper failed or made no
                // change, the box returns to the stored state. UpdateUI is still false here, so
                // the events these assignments raise are ignored.
                case OfficeAddin.Word:
                    SettingsAddinsMSWordAddin.IsChecked = IsAddinEnabled(OfficeAddin);
                    break;
                case OfficeAddin.Excel:
                    SettingsAddinsMSExcelAddin.IsChecked = IsAddinEnabled(OfficeAddin);
                    break;
                case OfficeAddin.PowerPoint:
                    SettingsAddinsMSPowerPointAddin.IsChecked = IsAddinEnabled(OfficeAddin);
                    break;
                case OfficeAddin.Outlook:
                    SettingsAddinsMSOutlookAddin.IsChecked = IsAddinEnabled(OfficeAddin);
                    break;
                case OfficeAddin.All:
                default:
                    SettingsAddinsMSWordAddin.IsChecked = IsAddinEnabled(OfficeAddin.Word);
                    SettingsAddinsMSExcelAddin.IsChecked = IsAddinEnabled(OfficeAddin.Excel);
                    SettingsAddinsMSPowerPointAddin.IsChecked = IsAddinEnabled(OfficeAddin.PowerPoint);
                    SettingsAddinsMSOutlookAddin.IsChecked = IsAddinEnabled(OfficeAddin.Outlook);
                    break;
            }

            // UpdateUI is restored only after the refresh, so no event raised by the assignments
            // above reaches the helper.
            UpdateUI = true;
        }

        // Method to determine the state of an add-in
        private bool IsAddinEnabled(OfficeAddin OfficeAddin)
        {
            // IsEnabled starts false, so an app with no readable key reports disabled.
            bool IsEnabled = false;

            // Determine which add-ins to get
            List<OfficeAddin> OfficeAddinList = new List<OfficeAddin>();

            if (OfficeAddin != OfficeAddin.All)
            {
                OfficeAddinList.Add(OfficeAddin);
            }
            else
            {
                OfficeAddinList.Add(OfficeAddin.Word);
                OfficeAddinList.Add(OfficeAddin.Excel);
                OfficeAddinList.Add(OfficeAddin.PowerPoint);
                OfficeAddinList.Add(OfficeAddin.Outlook);
            }

            foreach (OfficeAddin Oa in OfficeAddinList)
            {
                // Get the registry paths for the specified Office app
                if (AddinRegistryMap.TryGetValue(Oa, out List<string> RegistryPaths))
                {
                    foreach (string RegistryPath in RegistryPaths)
                    {
                        // Registry errors, such as denied access, are swallowed and leave
                        // IsEnabled as it was for that path.
                        try
                        {
                            // Open the registry key for the add-in
                            using (var AddinKey = Microsoft.Win32.Registry.LocalMachine.OpenSubKey($"{ala.bat.UJ()}{EnumUtils.GetEnumDescription(Oa)}{ala.bat.Uj()}{RegistryPath}"))
                            {
                                // OpenSubKey returns null for a missing key; that path is skipped
                                // and IsEnabled keeps its value. The path joins ala.bat.UJ(), the
                                // app's text from EnumUtils.GetEnumDescription, ala.bat.Uj() and
                                // the mapped entry.
                                if (AddinKey != null)
                                {
                                    // Check if the value is set to 3
                                    if (AddinKey.GetValue(ala.bat.UK()) is int LoadBehavior && LoadBehavior == 3)
                                    {
                                        IsEnabled = true;
                                        // One matching path is not enough: each later path for the
                                        // same app must also hold 3, or the branch below resets
                                        // the result.
                                        continue;
                                    }
                                    // This branch is reached when the value is absent, not a boxed
                                    // int (a string "3" fails the pattern), or an int other than
                                    // 3, such as 2. The app counts as disabled, and its remaining
                                    // paths are skipped.
                                    IsEnabled = false;
                                    break;
                                }
                            }
                        }
                        catch (Exception) { }
                    }
                }
            }
            return IsEnabled;
        }

    #region Event Handling
        /// <summary>
        /// WPF raises Checked and Unchecked only when IsChecked actually changes, so assigning the
        /// same value during a refresh fires nothing.
        /// </summary>
        private void SettingsAddinsMSWordAddinChecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.Word, true); }

        private void SettingsAddinsMSWordAddinUnchecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.Word, false); }

        private void SettingsAddinsMSExcelAddinChecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.Excel, true); }

        private void SettingsAddinsMSExcelAddinUnchecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.Excel, false); }

        private void SettingsAddinsMSPowerPointAddinChecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.PowerPoint, true); }

        private void SettingsAddinsMSPowerPointAddinUnchecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.PowerPoint, false); }

        private void SettingsAddinsMSOutlookAddinChecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.Outlook, true); }

        private void SettingsAddinsMSOutlookAddinUnchecked(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.Outlook, false); }

    #endregion

        /// <summary>
        /// Each button makes one helper run with the All suffix, then refreshes all four boxes.
        /// </summary>
        private void SettingsAddinsEnableAll_Click(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.All, true); }

        private void SettingsAddinsDisableAll_Click(object sender, RoutedEventArgs e)
        { SetAddinState(SettingsAddins.OfficeAddin.All, false); }

        /// <summary>
        /// Returns the part of the executing assembly's file name from the first underscore up to
        /// the next dot, cached in the static field so every instance shares one lookup. For
        /// example, Brewer_beta.dll gives Index 6 and the dot at 11, so Substring(6, 5) is "_beta";
        /// Brewer.dll has no underscore and gets ala.bat.I().
        /// </summary>
        private string GetExtension()
        {
            // Check if the value is already cached
            if (BetaExtension != null)
            {
                return BetaExtension;
            }

            // Extract the actual path from the URL
            UriBuilder uriBuilder = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            // CodeBase is a file URI, so the path is unescaped (for example %20 back to a space)
            // before the file name is taken.
            string dllPath = Path.GetFileName(Uri.UnescapeDataString(uriBuilder.Path));

            // Extract beta part from DLL name (from the first '_' up to the next '.')
            int Index = dllPath.IndexOf('_');
            // The test is Index > 0 rather than >= 0, so a name that begins with an underscore is
            // treated like one without.
            if (Index > 0)
            {
                // The underscore itself is kept as the first character of the result.
                BetaExtension = dllPath.Substring(Index, dllPath.IndexOf('.', Index) - Index);
            }
            else
            {
                BetaExtension = ala.bat.I();
            }

            return BetaExtension;
        }
    }

    /// <summary>
    /// Interaction logic for SettingsTheme.xaml
    /// </summary>
    public partial class SettingsTheme : UserControl
    {
        /// <summary>
        /// SettingsTheme's own model; the theme property is read in the constructor and written by
        /// SetTheme under the same key, ala.bat.UL().
        /// </summary>
        private SettingsModel Model;            // App Model
        public SettingsTheme(SettingsModel Model)
        {
            // DataContext is the control itself, so XAML bindings can reach the Theme properties
            // below.
            this.DataContext = this;
            this.Model = Model;

            // Set selected radio button
            InitializeComponent();
            // The value is lowercased before comparing; one that matches no branch leaves every
            // radio button unchecked.
            string Selection = Model.Connector.getProperty(new string[] { ala.bat.UL() }).ToLower();
            if (Selection == ala.bat.Ul())
            {
                SystemRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.UM())
            {
                LightRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.Um())
            {
                DarkRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.UN())
            {
                OceanRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.Un())
            {
                ChocoRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.UO())
            {
                PinkRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.Uo())
            {
                SpaceRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.UP())
            {
                MintRadioButton.IsChecked = true;
            }
            else if (Selection == ala.bat.Up())
            {
                TaxiRadioButton.IsChecked = true;
            }
        }

        #region Theme Hyperlinks
        /// <summary>
        /// Each property returns a fixed Theme value for binding and never reads Model.
        /// </summary>
        public Theme LightTheme { get { return Theme.Light; } }

        public Theme DarkTheme { get { return Theme.Dark; } }

        public Theme OceanTheme { get { return Theme.Ocean; } }

        public Theme ChocoTheme { get { return Theme.Choco; } }

        public Theme PinkTheme { get { return Theme.Pink; } }

        public Theme SpaceTheme { get { return Theme.Space; } }

        public Theme MintTheme { get { return Theme.Mint; } }

        public Theme TaxiTheme { get { return Theme.Taxi; } }
        #endregion

        #region UI Interactions

        /// <summary>
        /// Click is handled rather than Checked, so setting IsChecked in the constructor never
        /// calls SetTheme.
        /// </summary>
        private void SystemModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.UQ()); }

        private void LightModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.fI()); }

        private void OceanModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.Uq()); }

        private void PinkModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.UR()); }

        private void ChocoModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.Ur()); }

        private void DarkModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.fh()); }

        private void TaxiModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.US()); }

        private void SpaceModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.Us()); }

        private void MintModeClick(object sender, RoutedEventArgs e)
        { SetTheme(ala.bat.UT()); }

        /// <summary>
        /// Set selected Preference Theme
        /// </summary>
        private void SetTheme(string Key)
        {
            // The new key is written before AdaptUIColor is given the connector, so that call runs
            // after the store.
            Model.Connector.setProperty(ala.bat.UL(), Key);
            BrewerUi.AdaptUIColor(Model.Connector);
        }

        #endregion
    }
}
