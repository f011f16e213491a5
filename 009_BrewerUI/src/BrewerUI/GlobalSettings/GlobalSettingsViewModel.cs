/*
 * Holds the user control currently set as settings content and raises a change notification
 * whenever it is replaced, so a view bound to ContentWindow picks up the new control.
 */
using System.Windows.Controls;

namespace BrewerUI.GlobalSettings
{
    internal class GlobalSettingsViewModel : ViewModelBase
    {
        #region Content
        private UserControl? Content;
        public GlobalSettingsViewModel()
        {
        }
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "IDE0079:Remove unnecessary suppression", Justification = "<Pending>")]
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Style", "CA1859:Use concrete types when possible for improved performance", Justification = "<Pending>")]
        public UserControl? ContentWindow
        {
            get
            {
                return Content;
            }
            set
            {
                // Every set raises the notification, even when the same control is assigned again.
                Content = value;
                OnPropertyChanged(ala.bat.aaw());
            }
        }
        #endregion
    }
}
