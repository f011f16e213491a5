/*
 * Builds the extensions settings page. The constructor takes a build suffix from the running
 * assembly's file name and uses it for both the per-user trace folder and the add-in registration
 * tool. It then loads each checkbox while UpdateUI is false, so the Checked and Unchecked handlers
 * ignore those writes. Each toggle handler clears UpdateUI around its own work for the same
 * reason. Trace state lives in the model, PostScript in the connector's global config, and the web
 * add-in state in the registry.
 */
using System;
using System.Windows.Controls;
using System.Windows;
using System.Net.Http;
using SimpleJSON;
using System.Net.Http.Headers;
using System.IO;
using System.Reflection;
using System.Diagnostics;
using Microsoft.Win32;
using System.ComponentModel;
using BrewerUI.Utils;
using Alvavex.UI.Neo;
using System.Threading;

namespace BrewerUI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for Extensions.xaml
    /// </summary>
    public partial class SettingsExtensions : UserControl
    {
        private SettingsModel Model;
        public bool UpdateUI = true;
        /// <summary>
        /// Suffix cut from the assembly file name, such as "_64" for "Brewer_64.dll", or empty when
        /// the name has no underscore.
        /// </summary>
        private readonly string Extension;
        private readonly string LogPath;
        /// <summary>
        /// 0 when idle and 1 while DeleteTracesClick runs, so a second click during its awaited
        /// dialog is ignored.
        /// </summary>
        private int InsideDelete = 0;

        public SettingsExtensions(SettingsModel Model)
        {
            this.Model = Model;
            Extension = GetExtension();
            // The trace folder sits under roaming application data. The suffix is appended to the
            // data folder name, except when it equals Str.ExtensionAPI32, which uses the
            // unsuffixed folder.
            LogPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), Str.DataFolderName + (Extension == Str.ExtensionAPI32 ? Str.Blank : Extension), Str.TracesName);

            InitializeComponent();

            // Without this: SettingsExtensionWebAddin.Checked will fire (among other things ala this.SetWebAddin)
            UpdateUI = false;
            SettingsExtensionWebAddin.IsChecked = GetWebAddinStatus();
            SettingsExtensionTraces.IsChecked = IsTraceEnabled();
            SettingsExtensionPostScript.IsChecked = Model.Connector.getPropertyAsBool(Str.UserPDF1_PostScript);
            UpdateUI = true;

            // These checks only ever collapse. The Doxiview group and the PostScript box each have
            // two independent conditions, either of which hides them, and nothing makes them
            // visible again.
            if (!Model.Connector.getPropertyAsBool(Str.UserPDF1_UseDoxiview))
            {
                SettingsExtensionDoxiviewGroup.Visibility = Visibility.Collapsed;
            }
            if (Setup.IsDriverless)
            {
                SettingsExtensionPostScript.Visibility = Visibility.Collapsed;
            }
            if (!Model.Connector.getPropertyAsBool(Str.UserPDF1_Side))
            {
                SettingsExtensionWebAddin.Visibility = Visibility.Collapsed;
            }
            if (!Model.Connector.getPropertyAsBool(Str.UserPDF1_UsePostScript))
            {
                SettingsExtensionPostScript.Visibility = Visibility.Collapsed;
            }
            if (!Model.Connector.getPropertyAsBool(Str.UserPDF1_DoxiviewInstalled))
            {
                SettingsExtensionDoxiviewGroup.Visibility = Visibility.Collapsed;
            }
        }

        private bool IsTraceEnabled()
        {
            return !string.IsNullOrWhiteSpace((string)Model.GetPropertyFullPath(Str.DebugPath1));
        }

        private async void SetTracesFilePath(string path)
        {
            try
            {
                // The set and Save run before the first await, so the caller sees the new value as
                // soon as this returns. Only the error dialog is awaited.
                Model.SetPropertyFullPath(Str.DebugPath1, path);
                Model.Save();
            }
            catch (Exception e)
            {
                await DialogOverlay.ShowMessage(Window.GetWindow(this) as WindowNeo, (string)Localization.PublicVoidProxyElements.Peek("SettingsExtensionsTracesErrorTitle"), e.Message, (string)Localization.PublicVoidProxyElements.Peek("GenericErrorButton"), null, null, DialogOverlayImage.None, null);
            }
        }

        private string GetExtension()
        {
            UriBuilder uri = new UriBuilder(Assembly.GetExecutingAssembly().CodeBase);
            string path = Uri.UnescapeDataString(uri.Path);
            var fileName = Path.GetFileName(path);
            // An underscore at index 0 counts as none. If no '.' follows the underscore, IndexOf
            // returns -1 and Substring throws.
            var indexOfSeparator = fileName.IndexOf('_');
            if (indexOfSeparator <= 0)
            {
                return string.Empty;
            }

            // Keeps the underscore and stops before the next dot. For "Brewer_64.dll" the
            // underscore is at 6 and the dot at 9, giving Substring(6, 3) = "_64".
            return fileName.Substring(indexOfSeparator, fileName.IndexOf('.', indexOfSeparator) - indexOfSeparator);
        }

        private void TracesChecked(object sender, RoutedEventArgs e)
        {
            if (!UpdateUI)
            {
                return;
            }

            UpdateUI = false;
            Directory.CreateDirectory(LogPath);
            SetTracesFilePath(LogPath);
            // Re-reads the stored path so the box reflects the model rather than the click.
            // Writing it while UpdateUI is false does not re-enter this handler.
            SettingsExtensionTraces.IsChecked = IsTraceEnabled();
            UpdateUI = true;
        }
        private void TracesUnchecked(object sender, RoutedEventArgs e)
        {
            if (!UpdateUI)
            {
                return;
            }

            UpdateUI = false;
            SetTracesFilePath(Str.Blank);
            SettingsExtensionTraces.IsChecked = IsTraceEnabled();
            UpdateUI = true;
        }

        private void SettingsExtensionTracesButtonClick(object sender, RoutedEventArgs e)
        {
            Process.Start(Str.explorer_exe, LogPath);
        }

        private void DoxiviewClick(object sender, RoutedEventArgs e)
        {
            Model.Connector.execute(Str.DoxiviewInvoke);
        }

        private bool GetWebAddinStatus()
        {
            // The add-in counts as registered when this HKLM key exists. OpenSubKey returns null
            // for a missing key.
            using (var key = Registry.LocalMachine.OpenSubKey(Str.REGISTRY_INPROCSERVER32))
            {
                return key != null;
            }
        }

        private void WebAddinChecked(object sender, RoutedEventArgs e)
        {
            SetWebAddin(true);
        }
        private void WebAddinUnchecked(object sender, RoutedEventArgs e)
        {
            SetWebAddin(false);
        }

        private async void SetWebAddin(bool Status)
        {
            if (!UpdateUI)
            {
                return;
            }

            UpdateUI = false;

            try
            {
                // Runs the install folder's registration tool, whose name carries the same build
                // suffix, with verb Str.runas. Status picks the install or uninstall flag.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = Model.Connector.getProperty(Str.UserPDF1_InstallPath) + Str.regsvr32 + Extension + Str.dll,
                    Arguments = Str.DoubleQuote + (Status ? Str.RegsvrInstallFlag : Str.RegsvrUninstallFlag),
                    Verb = Str.runas
                };

                using (var p = Process.Start(startInfo))
                {
                p.WaitForExit();

                // A non-zero exit code becomes an exception, so it takes the same
                // revert-and-report path as a failed start.
                if (p.ExitCode != 0)
                {
                    throw new Exception(String.Format(Str.ErrorLoadAddinFormat, p.ExitCode));
                }
                }

                SettingsExtensionWebAddin.IsChecked = Status;
            }
            catch (Exception e)
            {
                SettingsExtensionWebAddin.IsChecked = !Status;

                // Declining elevation arrives as a Win32Exception with ERROR_CANCELLED. That case
                // only reverts the box, with no dialog, and the finally block still resets
                // UpdateUI.
                if (e is Win32Exception w32 && w32.NativeErrorCode == Const.ERROR_CANCELLED)
                {
                    return;
                }

                await DialogOverlay.ShowErrorMessage(Window.GetWindow(this) as WindowNeo, e.Message, (string)Localization.PublicVoidProxyElements.Peek("GenericErrorButton"), null, null, null);
            }
            finally
            {
                // Runs only after the error dialog closes, so toggles made while it is shown are
                // not acted on.
                UpdateUI = true;
            }
        }

        private void PostScriptChecked(object sender, RoutedEventArgs e)
        {
            SetPostScriptState(true);
        }

        private void PostScriptUnchecked(object sender, RoutedEventArgs e)
        {
            SetPostScriptState(false);
        }

        private void SetPostScriptState(bool Status)
        {
            if (!UpdateUI)
            {
                return;
            }
            UpdateUI = false;

            Model.Connector.setProperty(Str.UserPDF1_PostScript, Status);
            Model.Connector.saveGlobalConfig();

            UpdateUI = true;
        }

        private async void DeleteTracesClick(object sender, RoutedEventArgs e)
        {
            if (Interlocked.CompareExchange(ref InsideDelete, 1, 0) != 0)
            {
                return;
            }

            if (!Directory.Exists(LogPath))
            {
                // Every exit must reset the flag, or all later clicks would be ignored.
                InsideDelete = 0;
                return;
            }

            bool oneRebootRequired = false;
            // Subfolders go first, recursively, then top-level files; LogPath itself is kept.
            // Anything that fails to delete is scheduled for removal at restart.
            foreach (string dir in Directory.GetDirectories(LogPath))
            {
                try
                {
                    Directory.Delete(dir, true);
                }
                catch
                {
                    oneRebootRequired = true;
                    FileUtils.DeleteDirectoryOnRestart(dir);
                }
            }
            foreach (string file in Directory.GetFiles(LogPath))
            {
                try
                {
                    File.Delete(file);
                }
                catch
                {
                    oneRebootRequired = true;
                    FileUtils.DeleteFileOnRestart(file);
                }
            }

            if (oneRebootRequired)
            {
                await DialogOverlay.ShowInformationMessage(Window.GetWindow(this) as WindowNeo, (string)Localization.PublicVoidProxyElements.Peek("RemovaltOnNextBootMessage"), (string)Localization.PublicVoidProxyElements.Peek("GenericErrorButton"), null, null, null);
            }

            InsideDelete = 0;
            return;
        }
    }
}
