/*
 * A folder picker for WPF pages: the Windows Forms folder dialog, owned by the page's window.
 */
using System.Windows;
using System.Windows.Interop;
using WinForms = System.Windows.Forms;

namespace BrewerUI.Utils
{
    public class FolderBrowser
    {
        public string SelectedPath { get; set; }

        public bool? ShowDialog(Window Owner)
        {
            using (var Dialog = new WinForms.FolderBrowserDialog { SelectedPath = SelectedPath })
            {
                var Handle = Owner == null ? null : new WinForms.NativeWindow();
                Handle?.AssignHandle(new WindowInteropHelper(Owner).Handle);
                bool Result = Dialog.ShowDialog(Handle) == WinForms.DialogResult.OK;
                Handle?.ReleaseHandle();
                SelectedPath = Dialog.SelectedPath;
                return Result;
            }
        }
    }
}
