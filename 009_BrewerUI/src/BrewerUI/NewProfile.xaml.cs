/*
 * Backs a profile dialog that edits a title and description through a small view model. For an
 * edit it fills them from the profile; for a new profile or a copy it suggests a title not yet
 * used. The shared profile list is kept by reference, so titles are checked against the current
 * profiles both when suggesting a name and when saving. Canceled stays true unless Save passes
 * validation and closes the window.
 */
using MahApps.Metro.Controls.Dialogs;
using System;
using System.Windows;
using System.Windows.Controls;

namespace BrewerUI
{
    /// <summary>
    /// Holds the form's title and description; the setters only store the value.
    /// </summary>
    class NewProfileViewModel : ViewModelBase
    {
        private String title_;
        private String description_;

        public NewProfileViewModel()
        {
        }

        public String Title
        {
            get { return title_; }
            set { title_ = value; }
        }
        public String Description
        {
            get { return description_; }
            set { description_ = value; }
        }
    }
    public partial class NewProfile 
    {

        private System.Collections.ObjectModel.ObservableCollection<ProfileData> existingProfiles_;
        private ProfileData currentProfile_;

        /// <summary>
        /// With asCopy, currentProfile_ stays null, so the source profile's own title counts as
        /// taken; a plain edit sets it, so the profile may keep its title.
        /// </summary>
        public NewProfile(System.Collections.ObjectModel.ObservableCollection<ProfileData> existingProfiles, ProfileData profile, bool asCopy)
        {
            NewProfileViewModel nvm = new NewProfileViewModel();
             this.DataContext = nvm;
            existingProfiles_ = existingProfiles; //reference to app's list of profiles to avoid repeated profile names
            if(!asCopy)
            {
                currentProfile_ = profile;
            }

            // New and copied profiles get the core title if it is free, otherwise the first free
            // "core (n)", e.g. copying "Pale" when "Pale" and "Pale (1)" exist gives "Pale (2)".
            if ((profile == null) | asCopy) {
                String coreTitle = "New Profile";
                String coreDescription = "";
                if (profile != null)
                {
                    coreTitle = profile.Title;
                    coreDescription = profile.Description;
                }

                String sugestedName = coreTitle;

                //find a unique name
                int index = 1;
                while(titleExists(sugestedName))
                {
                    sugestedName = coreTitle + " (" + index + ")";
                    index++;
                }
                nvm.Title = sugestedName;
                nvm.Description = coreDescription;

            }
            else
            {
                // Editing starts from the profile's current title and description.
                nvm.Title = profile.Title;
                nvm.Description = profile.Description;
            }

           
            InitializeComponent();
            // Set after InitializeComponent; only a save that passes validation clears it.
            Canceled = true;
        }

        public bool Canceled { get; internal set; } //true if the form was closed without pressing save

        /// <summary>
        /// Compares titles exactly and case-sensitively, skipping the edited profile by reference.
        /// </summary>
        private bool titleExists(String title)
        {
            //true if a profile other than the edited one has the given name
            foreach (ProfileData pf in existingProfiles_)
            {
                if ((pf != currentProfile_) && (pf.Title == title))
                {
                    return true;
                }
            }
            return false;
        }

        private void SaveProfileClick(object sender, RoutedEventArgs e)
        {
            NewProfileViewModel dataContext = (NewProfileViewModel)DataContext;
            
            if (String.IsNullOrWhiteSpace(dataContext.Title))
            {
                // The message call is not awaited, so the handler returns at once and the window
                // stays open.
                DialogManager.ShowMessageAsync(
                            this,
                            Localization.PublicVoidProxyElements.Peek("GlobalError"),
                            Localization.PublicVoidProxyElements.Peek("NewProfileSetName"));
                return;
            }

            // Checked again here because the user may have typed a title that is already taken.
            if (titleExists(dataContext.Title))
            {
                DialogManager.ShowMessageAsync(
                           this,
                           Localization.PublicVoidProxyElements.Peek("GlobalError"),
                           Localization.PublicVoidProxyElements.Peek("NewProfileUseDifferent"));
                return;
            }
            Canceled = false;
            this.Close();
        }
    }
}
