/*
 * The start of the letter client. "FensaTo.exe letter1.pdf letter2.pdf" opens the job list with
 * one job a letter; "FensaTo.exe -analysis [validate]" opens the batch analysis window instead
 * (its argument "validate" checks the _DETECTION files of a folder). Settings are read at start
 * (the saved language and theme are applied) and written at exit.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;
using System.Windows;
using Alvavex.UI.Neo;
using Alvavex.Wrappers;
using FensaTo.Analysis;
using FensaTo.UI;

namespace FensaTo
{
    public partial class App : Application
    {
        private void ApplicationStartup(object sender, StartupEventArgs e)
        {
            QuickLogger.LogStart("FensaTo.log");
            UI.Localization.Manager.Instance.ChangeLanguage(CultureInfo.GetCultureInfo(SettingsManager.Instance.Settings.Language.ToLower()));
            Theme.CurrentTheme = FensaToTheme.GetTheme(SettingsManager.Instance.Settings.Theme);
            Theme.ApplyTheme(Theme.CurrentTheme);
            string[] Args = e.Args;
            if (Args.Length > 0 && (Args[0] == "-analysis" || Args[0] == "/analysis"))
            {
                MainWindow = new AnalysisWindow(Args.Length > 1 ? Args[1] : "analyse");
            }
            else
            {
                MainWindow = new MainWindow(Args.Where(A => !A.StartsWith("-")));
            }
            MainWindow.Show();
        }

        private void ApplicationExit(object sender, ExitEventArgs e)
        {
            SettingsManager.Instance.Save();
            QuickLogger.LogShutdown();
        }

        /// <summary>
        /// Logs in to the selected server with the saved credentials (the Vellatix Login
        /// operation) and returns the engine's result, 0 when the login succeeded, -1 when the
        /// engine could not be reached.
        /// </summary>
        public static Task<int> CheckLogin()
        {
            return Task.Run(() =>
            {
                Settings Settings = SettingsManager.Instance.Settings;
                try
                {
                    using (VellatixJob Job = new VellatixJob())
                    {
                        Job.SetProperty(VellatixProperties.Operation, VellatixOperations.Login);
                        Job.SetProperty(VellatixProperties.BaseURL, Settings.Server.CurrentServer);
                        Job.SetProperty(VellatixProperties.Username, Settings.Username);
                        Job.SetProperty(VellatixProperties.Password, Settings.Password);
                        if (Settings.ProxyType != VellatixProxySettings.ProxyType.None)
                        {
                            Job.SetProperty(VellatixProperties.ProxyType, Settings.ProxyType.ToString());
                            Job.SetProperty(VellatixProperties.ProxyHost, Settings.ProxyHost);
                            Job.SetProperty(VellatixProperties.ProxyPort, Settings.ProxyPort.ToString());
                            Job.SetProperty(VellatixProperties.ProxyUserName, Settings.ProxyUser);
                            Job.SetProperty(VellatixProperties.ProxyPassword, Settings.ProxyPassword);
                        }
                        int Result = (int)Job.ExecuteNoThrow();
                        if (Result != 0)
                            QuickLogger.LogWarning("Login failed: " + Job.GetProperty(VellatixProperties.ErrorMessage));
                        return Result;
                    }
                }
                catch (Exception E)
                {
                    QuickLogger.LogError("Login failed: " + E.Message);
                    return -1;
                }
            });
        }

        /// <summary>
        /// Starts the program again with the same arguments and ends this instance.
        /// </summary>
        public static Task RestartApplication()
        {
            SettingsManager.Instance.Save();
            Process.Start(Process.GetCurrentProcess().MainModule.FileName, string.Join(" ", Environment.GetCommandLineArgs().Skip(1).Select(A => "\"" + A + "\"")));
            Current.Shutdown();
            return Task.CompletedTask;
        }
    }
}
