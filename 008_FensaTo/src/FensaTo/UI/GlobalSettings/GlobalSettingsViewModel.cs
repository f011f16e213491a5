/*
 * Holds the control shown in the settings area; assigning ContentWindow raises a change
 * notification so bound views swap their content.
 */
using System.Windows.Controls;

namespace FensaTo.UI.GlobalSettings
{
	public class GlobalSettingsViewModel : ViewModelBase
	{
		private UserControl Content;

	
		public GlobalSettingsViewModel()
		{
		}

		public UserControl ContentWindow
		{
			get { return Content; }
			set
			{
				Content = value;
				OnPropertyChanged("ContentWindow");
			}
		}

	}
}
