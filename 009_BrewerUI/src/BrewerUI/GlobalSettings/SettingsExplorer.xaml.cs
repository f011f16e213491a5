/*
 * Settings panel code that reads the state of three shell integrations when it is built and
 * applies a change when the user toggles a check box. The context-menu setting only writes a flag
 * to the global config. The opener setting may first run an external registration program and then
 * saves two flags. The thumbnail setting runs another external program and reads its state from a
 * key under HKEY_CLASSES_ROOT. All handlers share UpdateUI, which is cleared while code sets
 * IsChecked, so the Checked or Unchecked events this causes return at once instead of running the
 * handler again.
 */
using Alvavex.UI;
using Alvavex.UI.Neo;
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using ala;

namespace BrewerUI.GlobalSettings
{
    public partial class SettingsExplorer : UserControl
    {
        /// <summary>
        /// Stays true during normal use; it is false only during construction and while a handler
        /// is running.
        /// </summary>
        public bool UpdateUI = true;

        #region Main
        private SettingsModel Model;
        private readonly string Extension;
        private readonly string BrewerReg;
        private readonly string LogPath;

        public SettingsExplorer(SettingsModel Model)
        {
            this.Model = Model;
            // Must be set first, because BrewerReg and LogPath are built from it.
            Extension = GetExtension();
            BrewerReg = bat.tv() + Extension;
            // When Extension equals bat.tw(), bat.I() is used in the folder name instead.
            LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), bat.tW() + (Extension == bat.tw() ? bat.I() : Extension), bat.tX());

            InitializeComponent();
            // The initial IsChecked assignments below raise Checked events; with UpdateUI false
            // those handlers return, so loading writes no settings and starts no processes.
            UpdateUI = false;
            // If the registry value is not bat.bV(), the context-menu and opener boxes are
            // disabled, but their checked state is still loaded.
            if (!IsContextMenuRegistered())
            {
                SettingsExplorerContextMenu.IsEnabled = false;
                SettingsExplorerOpener.IsEnabled = false;
            }

            SettingsExplorerContextMenu.IsChecked = IsContextMenuEnabled();
            SettingsExplorerPdfThumbs.IsChecked = IsPdfThumbsEnabled();

            SettingsExplorerOpener.IsChecked = Model.Connector.getPropertyAsBool(bat.tx());
            UpdateUI = true;
        }

        /// <summary>
        /// Returns the part of the assembly file name from the first underscore up to the next dot,
        /// keeping the underscore. For App_beta.exe this gives _beta. No underscore, or one at
        /// index 0, gives an empty string.
        /// </summary>
        private string GetExtension()
        {
            // CodeBase is a file URI; taking its Path and unescaping it turns sequences such as
            // %20 back into characters.
            var FilePath = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string Name = Path.GetFileName(Uri.UnescapeDataString(FilePath.Path));
            int SeparatorIndex = Name.IndexOf('_');
            if (SeparatorIndex <= 0)
                return string.Empty;

            return Name.Substring(SeparatorIndex, Name.IndexOf('.', SeparatorIndex) - SeparatorIndex);
        }
        #endregion

        #region Context Menu
        private bool IsContextMenuRegistered()
        => GetBrewerValue(bat.tY()) == bat.bV();

        /// <summary>
        /// Reads the value from HKEY_LOCAL_MACHINE under BrewerReg. A missing key, a non-string
        /// value or any exception all give an empty string.
        /// </summary>
        private string GetBrewerValue(string ID)
        {
            try
            {
                using (RegistryKey Key = Registry.LocalMachine.OpenSubKey(BrewerReg))
                    return Key?.GetValue(ID) as string ?? string.Empty;
            }
            catch
            {
                // problem Reading in Key
            }
            return string.Empty;
        }
        /// <summary>
        /// Read from the connector's config; SetOpeners also checks this flag to decide whether the
        /// external program runs.
        /// </summary>
        private bool IsContextMenuEnabled()
        => Model.Connector.getPropertyAsBool(bat.ty());

        /// <summary>
        /// Only saves the flag; no registry or process work is done here.
        /// </summary>
        private void SetContextMenu(bool Register)
        {
            Model.Connector.setProperty(bat.ty(), Register);
            Model.Connector.saveGlobalConfig();
        }

        /// <summary>
        /// Starts a program whose path is built from a connector property, the Extension and fixed
        /// parts, with a register or unregister argument. It blocks the calling thread until the
        /// program exits. A nonzero exit code sets a localized FailureReason and returns false.
        /// Exceptions from Process.Start reach the catch in SetOpeners.
        /// </summary>
        private bool RegisterLegacyContextMenu(bool Register, ref string FailureReason)
        {
            ProcessStartInfo Info = new ProcessStartInfo();
            Info.FileName = Model.Connector.getProperty(bat.tZ()) + bat.tz() + Extension + bat.UA();
            Info.Arguments = bat.Ua() + (Register ? bat.bV() : bat.cU());
            Info.Verb = bat.UB();
            using (Process Proc = Process.Start(Info))
            {
                Proc.WaitForExit();

                if (Proc.ExitCode != 0)
                {
                    FailureReason = (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.Ub());
                    return false;
                }
            }
            return true;
        }

        private void ContextMenuChecked(object sender, RoutedEventArgs e) => ContextMenuCheckUncheck(true);
        private void ContextMenuUnchecked(object sender, RoutedEventArgs e) => ContextMenuCheckUncheck(false);
        private void ContextMenuCheckUncheck(bool Status)
        {
            // Blocks re-entry from the IsChecked assignment below and skips events raised during
            // construction; finally restores the flag even if saving throws.
            if (!UpdateUI) return;
            UpdateUI = false;
            try
            {
                if (SettingsExplorerContextMenu != null)
                {
                    SetContextMenu(Status);
                    SettingsExplorerContextMenu.IsChecked = Status;
                    ShowToast();
                }
            }
            finally { UpdateUI = true; }
        }
        #endregion

        #region Pdf Thumbs
        /// <summary>
        /// The key under HKEY_CLASSES_ROOT counts as enabled just by existing; access errors read
        /// as disabled.
        /// </summary>
        private bool IsPdfThumbsEnabled()
        {
            try
            {
                using (RegistryKey Key = Registry.ClassesRoot.OpenSubKey(bat.UC()))
                    return Key != null;
            }
            catch //access denied
            { }
            return false;
        }

        /// <summary>
        /// The wait for the process blocks the UI thread, and only the error dialog is awaited.
        /// Because finally runs after that await, UpdateUI stays false until the dialog closes.
        /// </summary>
        private async void SetPdfThumbState(bool Status)
        {
            if (!UpdateUI) return;
            UpdateUI = false;
            try
            {
                // The on or off token is chosen by Status, followed by a connector path and the
                // Extension between fixed parts. UseShellExecute is true, so Verb applies.
                ProcessStartInfo Info = new ProcessStartInfo() { WindowStyle = ProcessWindowStyle.Hidden, FileName = bat.aEC(), Arguments = bat.aEc() + (Status ? bat.BI() : bat.aED()) };
                Info.Arguments += Model.Connector.getProperty(bat.tZ());
                Info.Arguments += bat.aEd() + Extension + bat.aEE();
                Info.UseShellExecute = true;
                Info.Verb = bat.UB();
                using (Process Proc = Process.Start(Info))
                {
                    Proc.WaitForExit();

                    // A nonzero exit becomes an exception so that the catch below resets the box and
                    // reports the code.
                    if (Proc.ExitCode != 0)
                        throw new Exception(string.Format(bat.aEe(), Proc.ExitCode));
                }

                SettingsExplorerPdfThumbs.IsChecked = Status;
            }
            catch (Exception ex)
            {
                // Any failure, including a cancel, puts the box back; UpdateUI is still false, so
                // this does not run the handler again.
                SettingsExplorerPdfThumbs.IsChecked = !Status;

                if (ex is System.ComponentModel.Win32Exception Win32Ex && Win32Ex.NativeErrorCode == 1223)
                    return; // The operation was canceled by the user

                await DialogOverlay.ShowErrorMessage(Window.GetWindow(this) as WindowNeo, ex.Message, (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.Do()));
            }
            finally { UpdateUI = true; }
        }
        private void SettingsExplorerPdfThumbChecked(object sender, RoutedEventArgs e) => SetPdfThumbState(true);
        private void SettingsExplorerPdfThumbUnchecked(object sender, RoutedEventArgs e) => SetPdfThumbState(false);
        #endregion

        #region Openers
        /// <summary>
        /// Uses the same UpdateUI guard as the other handlers. An exception inside SetOpeners comes
        /// back as false with no reason, so the box is reverted without a dialog.
        /// </summary>
        private async void OpenersCheckUncheck(bool Status)
        {
            if (!UpdateUI) return;
            UpdateUI = false;
            try
            {
                if (SettingsExplorerOpener != null)
                {
                    if (SetOpeners(Status, out string FailureReason))
                    {
                        SettingsExplorerOpener.IsChecked = Status;
                        ShowToast();
                    }
                    else
                    {
                        // After the user's click the box holds Status, so flipping it leaves
                        // !Status.
                        SettingsExplorerOpener.IsChecked = !SettingsExplorerOpener.IsChecked;
                        if (!string.IsNullOrEmpty(FailureReason))
                            await DialogOverlay.ShowErrorMessage(Window.GetWindow(this) as WindowNeo, FailureReason, (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.Do()));
                    }
                }
            }
            finally { UpdateUI = true; }
        }

        /// <summary>
        /// The external program runs only when the bat.Uc() flag is on and the context-menu flag
        /// bat.ty() is off. If it fails, neither flag is changed. Any exception returns false with
        /// an empty FailureReason.
        /// </summary>
        private bool SetOpeners(bool Register, out string FailureReason)
        {
            FailureReason = string.Empty;
            try
            {
                if (Model.Connector.getPropertyAsBool(bat.Uc()) && !Model.Connector.getPropertyAsBool(bat.ty()))
                    if (!RegisterLegacyContextMenu(Register, ref FailureReason))
                        return false;

                Model.Connector.setProperty(bat.UD(), Register);
                Model.Connector.setProperty(bat.tx(), Register);
                Model.Connector.saveGlobalConfig();

                return true;
            }
            catch { return false; }
        }

        private void OpenerChecked(object sender, RoutedEventArgs e) => OpenersCheckUncheck(true);
        private void OpenerUnchecked(object sender, RoutedEventArgs e) => OpenersCheckUncheck(false);
        #endregion

        #region Toast
        /// <summary>
        /// Dispatcher.Invoke runs the toast on the control's UI thread, and runs it directly when
        /// the caller is already on that thread.
        /// </summary>
        private void ShowToast()
        => this.Dispatcher.Invoke(() => Toasty.ShowToast(ToastType.Information, ToastDuration.Long, (string)BrewerUI.Localization.PublicVoidProxyElements.Peek(bat.Sf()), true));
        #endregion
    }
}
