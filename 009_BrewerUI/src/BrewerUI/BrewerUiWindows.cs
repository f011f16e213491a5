/*
 * The WPF half of the BrewerUi facade: the Application and its colour resources (there is no
 * App.xaml, so they are made on first use), showing a window owned by and centred on the engine's
 * windows, and the plain dialogs whose window the library has none of (messages, ePDF open,
 * Doxiview as default, print dialog). The windows of the jobs are in Facade/BrewerUi.*.cs.
 */
using System;
using System.Drawing.Printing;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using System.Windows.Media;
using Alvavex.UI.Neo;

namespace BrewerUI
{
    public partial class BrewerUi
    {
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left, Top, Right, Bottom;
        }

        [DllImport("user32.dll")]
        [return: MarshalAs(UnmanagedType.Bool)]
        private static extern bool GetWindowRect(IntPtr hWnd, out RECT rect);

        /// <summary>
        /// The windows run on the engine's calling thread, under one Application that outlives
        /// them. The toast and hint colours are the kit's; the accent ones follow the theme.
        /// </summary>
        private static void EnsureApplication()
        {
            if (Application.Current != null)
                return;
            new Application { ShutdownMode = ShutdownMode.OnExplicitShutdown };
            Application.Current.Resources["NeoSuccessFC"] = new SolidColorBrush(Color.FromRgb(0x2E, 0x7D, 0x32));
            Application.Current.Resources["NeoWarningFC"] = new SolidColorBrush(Color.FromRgb(0xEF, 0x6C, 0x00));
            Application.Current.Resources["NeoErrorFC"] = new SolidColorBrush(Color.FromRgb(0xC6, 0x28, 0x28));
            Application.Current.Resources["NeoInfoFC"] = new SolidColorBrush(Color.FromRgb(0x15, 0x65, 0xC0));
            Theme.ApplyTheme(Theme.CurrentTheme);
            setUIColor(Theme.CurrentTheme.AccentBaseColor);
        }

        /// <summary>
        /// Sets the accent colour and the shades of it that the windows read.
        /// </summary>
        public static void setUIColor(Color color)
        {
            EnsureApplication();
            ResourceDictionary Resources = Application.Current.Resources;
            Resources["AccentBaseColor"] = color;
            Resources["HighlightColor"] = ColorUtils.GetHighlightColor(color);
            Resources["HoverColor"] = ColorUtils.GetHighlightColor(color);
            Resources["AccentColor"] = Color.FromArgb(0xCC, color.R, color.G, color.B);
            Resources["AccentColor2"] = Color.FromArgb(0x99, color.R, color.G, color.B);
            Resources["AccentColor3"] = Color.FromArgb(0x66, color.R, color.G, color.B);
            Resources["AccentColor4"] = Color.FromArgb(0x33, color.R, color.G, color.B);
            Resources["AccentColor5"] = Color.FromArgb(0x11, color.R, color.G, color.B);
            Resources["SecondaryAccentColor"] = Color.FromArgb(0x33, color.R, color.G, color.B);
        }

        /// <summary>
        /// Builds the theme from the settings behind the connector and applies it.
        /// </summary>
        public static void AdaptUIColor(SettingsConnector Connector)
        {
            EnsureApplication();
            Theme.CurrentTheme = BrewerTheme.BuildTheme(Connector, null);
            Theme.ApplyTheme(Theme.CurrentTheme);
            setUIColor(Theme.CurrentTheme.AccentBaseColor);
            Theme.IssueThemeChanged();
        }

        partial void ApplyColors(SettingsConnector Connector) => AdaptUIColor(Connector);

        /// <summary>
        /// Makes the window owned by the engine's window and centred on the position window, and
        /// notes its handle for getBrewerHWND; returns the handle noted before.
        /// </summary>
        private IntPtr Attach(Window Window)
        {
            EnsureApplication();
            WindowInteropHelper Helper = new WindowInteropHelper(Window) { Owner = OwnerHwnd };
            if (PositionHwnd != IntPtr.Zero && GetWindowRect(PositionHwnd, out RECT Rect))
            {
                Window.WindowStartupLocation = WindowStartupLocation.Manual;
                Window.Left = (Rect.Left + Rect.Right) / 2 - (double.IsNaN(Window.Width) ? 0 : Window.Width / 2);
                Window.Top = (Rect.Top + Rect.Bottom) / 2 - (double.IsNaN(Window.Height) ? 0 : Window.Height / 2);
            }
            else if (OwnerHwnd != IntPtr.Zero)
            {
                Window.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
            IntPtr Previous = BrewerHwnd;
            BrewerHwnd = Helper.EnsureHandle();
            return Previous;
        }

        private bool? ShowModal(Window Window)
        {
            IntPtr Previous = Attach(Window);
            try
            {
                return Window.ShowDialog();
            }
            finally
            {
                BrewerHwnd = Previous;
            }
        }

        partial void ShowMessage(string Message, MessageType Type, MessageButton Button, ref bool Result)
        {
            MessageBoxImage Image = Type == MessageType.Error ? MessageBoxImage.Error
                : Type == MessageType.Warning ? MessageBoxImage.Warning
                : Type == MessageType.Question ? MessageBoxImage.Question : MessageBoxImage.Information;
            MessageBoxButton Buttons = Button == MessageButton.OkCancel ? MessageBoxButton.OKCancel
                : Button == MessageButton.YesNo ? MessageBoxButton.YesNo
                : Button == MessageButton.YesNoCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.OK;
            MessageBoxResult Answer = MessageBox.Show(Message, getLocalizeText("Global" + Type), Buttons, Image);
            Result = Answer == MessageBoxResult.OK || Answer == MessageBoxResult.Yes;
        }

        /// <summary>
        /// Yes opens the document itself (1), No the PDF (2), Cancel nothing (0). The question
        /// names the hybrid or e-invoice kind of the file.
        /// </summary>
        partial void ShowEpdfOpen(SettingsConnector Connector, bool State, bool IsHybrid, bool IsZugferd, string Filename, ref byte Result)
        {
            string Key = IsZugferd ? "AskForEpdfOpenInvoice" : IsHybrid ? "AskForEpdfOpenHybrid" : "AskForEpdfOpen";
            MessageBoxResult Answer = MessageBox.Show(string.Format(getLocalizeText(Key), System.IO.Path.GetFileName(Filename)),
                getLocalizeText("GlobalQuestion"), MessageBoxButton.YesNoCancel, MessageBoxImage.Question);
            Result = (byte)(Answer == MessageBoxResult.Yes ? 1 : Answer == MessageBoxResult.No ? 2 : 0);
        }

        /// <summary>
        /// Asks whether Doxiview opens PDFs from now on, with a box not to be asked again.
        /// </summary>
        partial void ShowDoxiviewAsDefault(SettingsConnector Connector, ref bool DoNotAskAgain, ref bool Result)
        {
            CheckBox DoNotAsk = new CheckBox { Content = getLocalizeText("DoNotAskAgain"), IsChecked = DoNotAskAgain, Margin = new Thickness(0, 12, 0, 0) };
            Result = AskInWindow(getLocalizeText("AskDoxiviewAsDefault"), DoNotAsk);
            DoNotAskAgain = DoNotAsk.IsChecked == true;
        }

        /// <summary>
        /// A plain window with the text, the control that takes the answer, and OK and Cancel;
        /// true for OK.
        /// </summary>
        private bool AskInWindow(string Text, UIElement Answer)
        {
            StackPanel Panel = new StackPanel { Margin = new Thickness(16) };
            Window Dialog = new Window { Content = Panel, SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize, Title = getLocalizeText("GlobalQuestion") };
            Button Ok = new Button { Content = getLocalizeText("GlobalOk"), IsDefault = true, MinWidth = 80, Margin = new Thickness(0, 0, 8, 0) };
            Ok.Click += (Sender, Args) => Dialog.DialogResult = true;
            StackPanel Buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0) };
            Buttons.Children.Add(Ok);
            Buttons.Children.Add(new Button { Content = getLocalizeText("GlobalCancel"), IsCancel = true, MinWidth = 80 });
            Panel.Children.Add(new TextBlock { Text = Text, TextWrapping = TextWrapping.Wrap, MaxWidth = 400 });
            Panel.Children.Add(Answer);
            Panel.Children.Add(Buttons);
            return ShowModal(Dialog) == true;
        }

        /// <summary>
        /// The system's print dialog; the chosen printer's name, or empty when cancelled.
        /// </summary>
        partial void ShowPrintDialog(SettingsConnector Connector, ref string Result)
        {
            using (System.Windows.Forms.PrintDialog Dialog = new System.Windows.Forms.PrintDialog { PrinterSettings = new PrinterSettings(), UseEXDialog = true })
            {
                if (Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                    Result = Dialog.PrinterSettings.PrinterName;
            }
        }
    }
}
