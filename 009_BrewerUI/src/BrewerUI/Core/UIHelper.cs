/*
 * Small dialogs and lookups that the pages share: file choosers, a colour chooser, the ancestor
 * of a visual, whether a window is open, and showing a window while its owner waits.
 */
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Threading;
using Microsoft.Win32;

namespace BrewerUI
{
    public static class UIHelper
    {
        /// <summary>
        /// The chosen PDF path, or null when the dialog is cancelled.
        /// </summary>
        public static string SavePDFAs(string FileName, string Directory)
        {
            var Dialog = new SaveFileDialog { FileName = FileName, InitialDirectory = Directory, DefaultExt = ".pdf", Filter = "PDF|*.pdf", OverwritePrompt = true };
            return Dialog.ShowDialog() == true ? Dialog.FileName : null;
        }

        private static string OpenFile(string Filter, string InitialPath = null)
        {
            var Dialog = new OpenFileDialog { Filter = Filter, CheckFileExists = true };
            if (!string.IsNullOrEmpty(InitialPath))
            {
                Dialog.InitialDirectory = System.IO.Path.GetDirectoryName(InitialPath);
                Dialog.FileName = System.IO.Path.GetFileName(InitialPath);
            }
            return Dialog.ShowDialog() == true ? Dialog.FileName : "";
        }

        public static string ExploreFile() => OpenFile("PDF|*.pdf|*.*|*.*");

        public static string ExploreExe() => OpenFile("*.exe|*.exe");

        public static string FindCertificateFile() => OpenFile("*.pfx;*.p12|*.pfx;*.p12");

        public static string FindICCProfileFile(string CurrentPath) => OpenFile("*.icc;*.icm|*.icc;*.icm", CurrentPath);

        /// <summary>
        /// The chosen colour, or the given one when the dialog is cancelled.
        /// </summary>
        public static Color AskForColor(Color Current, object Owner)
        {
            using (var Dialog = new System.Windows.Forms.ColorDialog { Color = System.Drawing.Color.FromArgb(Current.A, Current.R, Current.G, Current.B), FullOpen = true })
            {
                return Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK
                    ? Color.FromArgb(Dialog.Color.A, Dialog.Color.R, Dialog.Color.G, Dialog.Color.B)
                    : Current;
            }
        }

        public static T FindAncestor<T>(DependencyObject Child) where T : DependencyObject
        {
            for (DependencyObject Parent = VisualTreeHelper.GetParent(Child); Parent != null; Parent = VisualTreeHelper.GetParent(Parent))
            {
                if (Parent is T Found)
                    return Found;
            }
            return null;
        }

        /// <summary>
        /// An empty name matches any window of the type.
        /// </summary>
        public static bool IsWindowOpen<T>(string Name = "") where T : Window
        {
            return Application.Current.Windows.OfType<T>().Any(W => string.IsNullOrEmpty(Name) || W.Name == Name);
        }

        /// <summary>
        /// Shows a window in front of its owner and returns when it is closed; the owner stays
        /// disabled meanwhile while the dispatcher keeps running.
        /// </summary>
        public class ShowAndWaitHelper
        {
            private readonly Window Window;
            private readonly Window Owner;
            private DispatcherFrame Frame;

            public ShowAndWaitHelper(Window Window, Window Owner)
            {
                this.Window = Window;
                this.Owner = Owner;
            }

            public void ShowAndWait()
            {
                Frame = new DispatcherFrame();
                Window.Owner = Owner;
                Window.Closed += (Sender, Args) =>
                {
                    if (Owner != null)
                        Owner.IsEnabled = true;
                    Frame.Continue = false;
                };
                if (Owner != null)
                    Owner.IsEnabled = false;
                Window.Show();
                Dispatcher.PushFrame(Frame);
            }
        }
    }
}
