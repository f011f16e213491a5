/*
 * The save dialog of BrewerUI: the system's save dialog with its usual properties, plus the
 * save workflow's form, which opens on the given path with the filter that the output's
 * extension implies, owned by the caller's window (or native window handle), and returns the
 * path chosen and, for a file that exists, what the user chose to do with it.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using BrewerUI.Localization;

namespace BrewerUI
{
    public class SaveFileDialog
    {
        private readonly System.Windows.Forms.SaveFileDialog Dialog = new System.Windows.Forms.SaveFileDialog();

        public string FileName { get => Dialog.FileName; set => Dialog.FileName = value; }
        public string InitialDirectory { get => Dialog.InitialDirectory; set => Dialog.InitialDirectory = value; }
        public string DefaultExt { get => Dialog.DefaultExt; set => Dialog.DefaultExt = value; }
        public string Filter { get => Dialog.Filter; set => Dialog.Filter = value; }
        public bool OverwritePrompt { get => Dialog.OverwritePrompt; set => Dialog.OverwritePrompt = value; }

        public bool? ShowDialog() => Dialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;

        /// <summary>
        /// The filter for a file with this extension (".pdf", ".tiff", ...), followed by all files.
        /// </summary>
        public static string getFilter(string extension)
        {
            string Extension = string.IsNullOrEmpty(extension) ? "" : extension.TrimStart('.').ToLowerInvariant();
            string All = "*.*|*.*";
            return Extension.Length == 0 ? All : Extension.ToUpperInvariant() + " (*." + Extension + ")|*." + Extension + "|" + All;
        }

        /// <summary>
        /// What can happen to an existing file: the pages of a PDF output can also go after or
        /// before those of an existing PDF; any other output replaces it or takes a new name.
        /// </summary>
        public static Alvavex.UI.FileExists[] ExistingFileActions(bool pdf) => pdf
            ? new[] { Alvavex.UI.FileExists.Overwrite, Alvavex.UI.FileExists.Append, Alvavex.UI.FileExists.Prepend, Alvavex.UI.FileExists.Rename }
            : new[] { Alvavex.UI.FileExists.Overwrite, Alvavex.UI.FileExists.Rename };

        /// <summary>
        /// Overwrite for a new file; for an existing one, what choose picks among the actions
        /// allowed (null, none: false).
        /// </summary>
        internal static bool ChooseAction(string fileName, bool pdf, Func<Alvavex.UI.FileExists[], Alvavex.UI.FileExists?> choose, out Alvavex.UI.FileExists fileExists)
        {
            fileExists = Alvavex.UI.FileExists.Overwrite;
            if (!File.Exists(fileName))
                return true;
            Alvavex.UI.FileExists? Chosen = choose(ExistingFileActions(pdf));
            fileExists = Chosen ?? Alvavex.UI.FileExists.Overwrite;
            return Chosen.HasValue;
        }

        /// <summary>
        /// Asks where to save fileName (a PDF when pdf is set), owned by owner or, without one, by
        /// the native window ownerHandle. When the file chosen exists the user picks what happens
        /// to it; cancelling that question goes back to the choice of the file.
        /// </summary>
        public bool ShowDialog(Window owner, IntPtr ownerHandle, IntPtr reserved, ref string fileName, out Alvavex.UI.FileExists fileExists, bool pdf)
        {
            fileExists = Alvavex.UI.FileExists.Overwrite;
            DefaultExt = pdf ? ".pdf" : Path.GetExtension(fileName);
            FileName = Path.GetFileName(fileName);
            InitialDirectory = Path.GetDirectoryName(fileName);
            Filter = getFilter(DefaultExt);
            OverwritePrompt = false;
            Dialog.AddExtension = true;
            IntPtr Owner = owner != null ? new WindowInteropHelper(owner).Handle : ownerHandle;
            do
            {
                if (Dialog.ShowDialog(Owner == IntPtr.Zero ? null : new OwnerWindow(Owner)) != System.Windows.Forms.DialogResult.OK)
                    return false;
            }
            while (!ChooseAction(FileName, pdf, Actions => AskAction(owner, ownerHandle, FileName, Actions), out fileExists));
            fileName = FileName;
            return true;
        }

        private sealed class OwnerWindow : System.Windows.Forms.IWin32Window
        {
            public OwnerWindow(IntPtr Handle) => this.Handle = Handle;

            public IntPtr Handle { get; }
        }

        /// <summary>
        /// A question with a button per action and Cancel; the action pressed, null for Cancel.
        /// </summary>
        private static Alvavex.UI.FileExists? AskAction(Window owner, IntPtr ownerHandle, string fileName, Alvavex.UI.FileExists[] Actions)
        {
            Alvavex.UI.FileExists? Chosen = null;
            StackPanel Buttons = new StackPanel { Orientation = Orientation.Horizontal, HorizontalAlignment = HorizontalAlignment.Right, Margin = new Thickness(0, 16, 0, 0) };
            TextBlock Question = new TextBlock { Text = string.Format(Text("FileExistsQuestion"), Path.GetFileName(fileName)), TextWrapping = TextWrapping.Wrap, MaxWidth = 400 };
            Window Ask = new Window
            {
                Title = Text("GlobalQuestion"), SizeToContent = SizeToContent.WidthAndHeight, ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = WindowStartupLocation.CenterOwner, Content = new StackPanel { Margin = new Thickness(16), Children = { Question, Buttons } }
            };
            foreach (Alvavex.UI.FileExists Action in Actions)
            {
                Button Choice = new Button { Content = Text("FileExists" + Action), MinWidth = 80, Margin = new Thickness(0, 0, 8, 0), IsDefault = Action == Actions[0] };
                Choice.Click += (Sender, Args) => { Chosen = Action; Ask.DialogResult = true; };
                Buttons.Children.Add(Choice);
            }
            Buttons.Children.Add(new Button { Content = Text("GlobalCancel"), MinWidth = 80, IsCancel = true });
            if (owner != null)
                Ask.Owner = owner;
            else
                new WindowInteropHelper(Ask).Owner = ownerHandle;
            Ask.ShowDialog();
            return Chosen;
        }

        private static string Text(string Key) => LocalizationManager.Instance.GetLocalizedString(Key);
    }
}
