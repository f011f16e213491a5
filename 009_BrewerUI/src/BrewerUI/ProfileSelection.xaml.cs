/*
 * Lets the user pick a saving profile, edit profiles, manage attachments and start the save
 * workflow. The constructor loads profiles into a ProfileSelectionViewModel that becomes the
 * DataContext, then hides or collapses controls according to connector properties. Saving records
 * the chosen profile and the profile order in the connector's global config, subscribes to the
 * workflow's progress events to drive a progress overlay, and then advances the workflow. When
 * built with isFake, the first Loaded event selects the job's previously used profile and starts
 * saving without user input.
 */
#pragma warning disable 1591

namespace BrewerUI
{
	using System;
	using System.Collections.Generic;
	using System.Diagnostics;
	using System.Linq;
	using System.ComponentModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;
	using System.IO;
	using BrewerUI.Localization;
	using MahApps.Metro.Controls;
	using MahApps.Metro.Controls.Dialogs;

	/// <summary>
	/// Interaction logic for ProfileSelection.xaml
	/// </summary>
	public partial class ProfileSelection : UserControl
	{
		private ProfileManager manager_;
		private MainWindow ParentWindow;
		private SavingWorkflow workFlow_;

        private ProxyFrameworkElement Tooltip;

		/// <summary>
		/// Non-null only while a profile editor is open, so EditProfileClick can refuse to open a
		/// second one.
		/// </summary>
		private UIHelper.ShowAndWaitHelper helper;


        public void UpdateTooltip() {
            ProfileSelectionEditButton.ToolTip = Tooltip.Content;
        }
		
		bool IsFake = false;

		public bool DialogSuccess { get; private set; } = true;
		public ProfileSelection(ProfileManager manager, SavingWorkflow workflow, bool isFake = false)
		{
			this.IsFake = isFake;

			this.workFlow_ = workflow;
			this.manager_ = manager;
			// Profiles are loaded before the view model is created, because the view model reads
			// them from the manager.
			this.manager_.LoadProfiles();

			ProfileSelectionViewModel viewModel = new ProfileSelectionViewModel(manager_);
			this.DataContext = viewModel;
			viewModel.ShowSaveInSameDirectory=workflow.NeedShowSaveInSameDirectory;
			InitializeComponent ();
			if (viewModel.Attachments.Count != 0 && ProfileSelectionAttachmentsQO!=null)
			{
				ProfileSelectionAttachmentsQO.IsChecked = true;
			}
			TheHeader.SetConnector(manager.Connector);
			TheHeader.SetActionCallback(HeaderCallback);

            ProxyFrameworkElement.Builder(ref Tooltip, "ProfileSelectionEditProfile", UpdateTooltip, true); // `true` to skip first 'cos we're dynamic

            if (!manager.Connector.getPropertyAsBool("EditProfilesVisibility"))
			{
				ProfileSelectionEditButton.Visibility = Visibility.Hidden;
				// With the edit button hidden, the list spans three columns to take over its
				// space.
				Grid.SetColumnSpan(ProfileList, 3);
			}
			if (!manager.Connector.getPropertyAsBool("SaveShareVisibility"))
			{
				SaveAndShareButton.Visibility = Visibility.Hidden;
			}
			if (!manager.Connector.getPropertyAsBool("EditDocumentInformationVisibility"))
			{
				ProfileSelectionMetadataQO.IsChecked = false;
				ProfileSelectionMetadataQO.Visibility = Visibility.Collapsed;
				ProfileSelectionMetadataQOSep1.Visibility = Visibility.Collapsed;
				ProfileSelectionMetadataQOSep2.Visibility = Visibility.Collapsed;
				ProfileSelectionMetadataGrid.Visibility = Visibility.Collapsed;
			}
			if (!manager.Connector.getPropertyAsBool("EditAttachmentsVisibility"))
			{
				ProfileSelectionAttachmentsPanel.Visibility = Visibility.Collapsed;
			}
		}
		/// <summary>
		/// Reloads profiles and rebuilds the view model, then restores the selection by position
		/// rather than by ID, so a reordered list can end up with a different profile selected.
		/// </summary>
		public void HeaderCallback()
		{
			ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;

			var index = viewModel.SelectedIndex;
			manager_.LoadProfiles();
			viewModel.initFromManager();
			viewModel.NotifyAllPropertiesHaveChanged();
			viewModel.SelectedIndex = index;
		}
		private async void EditProfileClick (object sender, RoutedEventArgs e)
		{
			//make sure that we dont have an other instance of this window open

			if(helper!=null){
				return;
			}
			ProfileEditor.ProfileEditorWindow ed = null;
			try
			{
				ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;
				// The editor opens on the entry at SelectedIndex in ProfilesViewSource.
				ed = new ProfileEditor.ProfileEditorWindow(viewModel.ProfilesViewSource[viewModel.SelectedIndex], manager_);
				ed.Owner = ParentWindow;
				helper=new UIHelper.ShowAndWaitHelper(ed,Window.GetWindow(this));
				helper.ShowAndWait();
				helper=null;
				// A count change means a profile was added or deleted in the editor, so the view
				// model is rebuilt from the manager.
				if (viewModel.ProfilesViewSource.Count != manager_.GetProfiles().Count) {
					viewModel.initFromManager();
				}
				viewModel.ProfilesFiltered.Refresh();
				if (((ProfileEditor.ProfileEditorViewModel)ed.DataContext).NewProfileCreated)
				{
					// A new profile is taken to be the last entry of the filtered view; with 5
					// visible entries, index 4 is selected.
					viewModel.SelectedIndex = viewModel.ProfilesFiltered.Cast<object>().Count() - 1;
				}
				// Profile data is reloaded only if the editor saved or created a profile.
				UpdateQuickOptions(((ProfileEditor.ProfileEditorViewModel)ed.DataContext).ProfileWasSaved||((ProfileEditor.ProfileEditorViewModel)ed.DataContext).NewProfileCreated);
			}
			catch
			{
				// Clearing the guard here lets the edit button work again after a failure.
				helper=null;
				//dirty hack to prevent crash when someone uses an external lib for reading alvavex files
				if (ed != null)
				{
					ed.Close();
				}
				await DialogManager.ShowMessageAsync(Window.GetWindow(this) as MetroWindow, PublicVoidProxyElements.Peek("GlobalError"), PublicVoidProxyElements.Peek("ProfileSelectionEditorError"), MessageDialogStyle.Affirmative);
			}
		}
		void Button_Click_1 (object sender, RoutedEventArgs e)
		{
			ParentWindow.Close ();
		}

		private void ProfileList_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			UpdateQuickOptions();
		}
		private void UpdateQuickOptions(bool forceProfileReload = false)
		{
			ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;
			viewModel.refresh(forceProfileReload);
			if (ProfileSelectionAttachmentsQO != null)
			{
				ProfileSelectionAttachmentsQO.IsChecked = viewModel.Attachments.Count != 0;
			}
		}
		private void setSelectedProfile()
		{
			ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;
			// Puts the selected ID first and keeps the others in list order; with A, B, C and B
			// selected, "SelectedProfile" becomes "B;A;C".
			string currentID = viewModel.ProfilesViewSource[viewModel.SelectedIndex].ID;

			List<string> selectionOrder = new List<string>();
			foreach (ProfileData profile in viewModel.ProfilesViewSource)
			{
				selectionOrder.Add(profile.ID);
			}

			selectionOrder.Remove(currentID);
			selectionOrder.Insert(0, currentID);

			manager_.Connector.setProperty("Job/UsedProfile", currentID);
			manager_.Connector.setProperty("SelectedProfile", string.Join(";", selectionOrder.ToArray()));
			manager_.Connector.saveGlobalConfig();
		}
		private void SaveClick(object sender, RoutedEventArgs e)
		{
			//beginn saving step
			//show wheel
			//shedule save job
			BreweringGrid.Visibility = Visibility.Visible;
			this.workFlow_.SavingStateChanged += WorkFlow__SavingState;
			this.workFlow_.SavingStateFinished+= WorkFlow__SavingStateFinished;
			Button senderButton = sender as Button;
			// When ProfileSelectionLoaded calls this, the sender is the control itself rather than
			// a Button, so the share flag and the profile selection are not written.
			if(senderButton != null)
			{
			    if (senderButton.Name == "SaveAndShareButton")
			    {
			        manager_.Connector.setProperty("Job/Configuration/ShowActionSelection", true);
			    }
			    setSelectedProfile();
			}
			// The workflow is marked successful before it is told to advance.
			this.workFlow_.IsSuccessfull = true;
			this.workFlow_.goToNextState();
		}
		private void WorkFlow__SavingStateFinished(object sender, EventArgs e)
		{
			this.BreweringGrid.Visibility = Visibility.Collapsed;
		}
		private void WorkFlow__SavingState(object sender, ProgressChangedEventArgs e)
		{
			// The overlay's bar follows the workflow's reported percentage.
			this.ProgressMask.ProgressBarValue = e.ProgressPercentage;

		}
		private void DeleteRow(object sender, RoutedEventArgs e)
		{
			ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;
			if (viewModel.SelectedAttachment != null)
			{
				viewModel.Attachments.Remove(viewModel.SelectedAttachment);
				// The selection is cleared so it does not keep pointing to the removed item.
				viewModel.SelectedAttachment = null;
			}

		}
		private void ItemMouseUp(object sender, MouseButtonEventArgs e)
		{
			ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;
			if (viewModel.SelectedAttachment != null)
			{
				try
				{
					// Opens the attachment with the program the system associates with it; any
					// failure is ignored.
					System.Diagnostics.Process.Start(viewModel.SelectedAttachment.File);

				}
				catch (System.Exception)
				{
				}
			}

		}
		private void ProfileSelectionLoaded(object sender, RoutedEventArgs e)
		{
			// ParentWindow is set only here, so closing the window and setting the editor's owner
			// depend on Loaded having run.
			this.ParentWindow = Window.GetWindow(this) as MainWindow;
			// JustLoaded limits the automatic save to the first Loaded event, because Loaded can
			// fire again when the control is re-added to the visual tree.
			if (IsFake && JustLoaded)
			{
				JustLoaded = false;

				ProfileSelectionViewModel viewModel = (ProfileSelectionViewModel)this.DataContext;
				string profileId = manager_.Connector.getProperty("Job/UsedProfile");
				ProfileData profile = manager_.GetProfiles().Where(p => p.ID == profileId).FirstOrDefault();
				if (profile != null)
				{
					// If no profile matches the stored ID, the current selection is kept.
					viewModel.SelectedIndex = viewModel.ProfilesViewSource.IndexOf(profile);
				}

				SaveClick(this, null);
			}
		}
		private bool JustLoaded = true;

		private void ProfileSelectionProfile_MouseUp(object sender, MouseButtonEventArgs e)
		{

		}
	}
}
