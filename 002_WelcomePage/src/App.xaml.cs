/*
 * Applies an optional display-language number from the command line before the main window and its
 * resource-bound labels are built.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows;

namespace WelcomePage
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        private void AppMain(object sender, StartupEventArgs e)
        {
            try
            {
                if (e.Args.Length > 0)
                {
                    // Unparseable or unknown numbers throw and are swallowed, so the system UI
                    // culture stays in effect.
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo(Int32.Parse(e.Args[0]));
                }
            }
            catch (Exception)
            {
            }
        }
    }
}
