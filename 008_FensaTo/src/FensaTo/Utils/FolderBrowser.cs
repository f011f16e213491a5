/*
 * Lets the user pick a folder (the Windows folder dialog); ResultPath holds the choice.
 */
namespace FensaTo.Utils
{
    public class FolderBrowser
    {
        public string ResultPath { get; private set; }

        public bool? ShowDialog()
        {
            using (var Dialog = new System.Windows.Forms.FolderBrowserDialog())
            {
                if (Dialog.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                ResultPath = Dialog.SelectedPath;
                return true;
            }
        }
    }
}
