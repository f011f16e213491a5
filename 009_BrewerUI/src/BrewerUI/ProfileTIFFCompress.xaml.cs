/*
 * Hosts the TIFF compression settings page: builds its view model from the settings model,
 * forwards visibility changes to it and defaults the compression combo box to its first item once
 * it exists.
 */
using System.Windows.Controls;

using BrewerUI.EditorPages;

namespace BrewerUI
{
	public partial class ProfileTIFFCompress: UserControl {
		public ProfileTIFFCompress(SettingsModel model) {
			VM = new ProfileSettingsTIFFCompressionViewModel(model);
			DataContext = VM;

			InitializeComponent();
		}

		private ProfileSettingsTIFFCompressionViewModel VM;

		void UserControl_IsVisibleChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e) {
			var vm = DataContext as ProfileSettingsTIFFCompressionViewModel;
			vm.SetVisibility(IsVisible);
		}

		private void CompressSelectionChanged(object sender, SelectionChangedEventArgs e) {
		}

		private void ProfileTIFFCompressColorDepthCombo_SelectionChanged( object sender , SelectionChangedEventArgs e ) {
			// The null check covers the color-depth combo firing during load, before the
			// compression combo field is set.
			if( ( ProfileTIFFCompressCombo != null ) && ( ProfileTIFFCompressCombo.SelectedIndex == -1 ) ) {	//This combobox is initialized after the first call
				ProfileTIFFCompressCombo.SelectedIndex = 0;
			}
		}
	}
}
