namespace BrewerUI
{
    /// <summary>
    /// The steps of the save workflow in the order SavingWorkflow runs them; it compares states
    /// with &lt;, so the order matters.
    /// </summary>
    public enum SavingState
    {
        Begin,
        SelectProfile,
        AskingEncryption,
        GetFatturaPAInfos,
        GetHybridInfos,
        GettingSaveLocation,
        DoConversion,
        ShowActions,
        Update,
        End
    }

    /// <summary>
    /// Names of the job settings that the save workflow reads with nameof.
    /// </summary>
    public static class SProp
    {
        public const string UseTiff = nameof(UseTiff);
        public const string UseMarkup = nameof(UseMarkup);
        public const string InvoiceType = nameof(InvoiceType);
        public const string HybridOutputEnabled = nameof(HybridOutputEnabled);
        public const string HybridPdfSourceFilename = nameof(HybridPdfSourceFilename);
        public const string ShowActionSelection = nameof(ShowActionSelection);
    }

    /// <summary>
    /// What happens when the target file exists ("FileExistsAction"); the values line up with
    /// Alvavex.UI.FileExists, which SavingWorkflow casts them to.
    /// </summary>
    public enum FileExists
    {
        Overwrite,
        Append,
        Prepend,
        Rename,
        Ask
    }

    /// <summary>
    /// The kind of a message the engine asks the UI to show; the engine passes it as a number.
    /// </summary>
    public enum MessageType
    {
        Information,
        Warning,
        Error,
        Question
    }

    /// <summary>
    /// The buttons of such a message; the engine passes it as a number.
    /// </summary>
    public enum MessageButton
    {
        Ok,
        OkCancel,
        YesNo,
        YesNoCancel
    }

    /// <summary>
    /// A message of the engine by its number (LibraryInterface.displayMessage casts the engine's
    /// number to it); its text is the localized string of its name.
    /// </summary>
    public enum BrewerMessage
    {
    }

    /// <summary>
    /// The save dialog's view model: the page it shows.
    /// </summary>
    public class MainWindowViewModel : ViewModelBase
    {
        private System.Windows.Controls.UserControl InternalContentWindow;

        public System.Windows.Controls.UserControl ContentWindow
        {
            get => InternalContentWindow;
            set
            {
                InternalContentWindow = value;
                OnPropertyChanged();
            }
        }
    }
}
