/*
 * A view model for editing a profile. It wraps a ProfileData object and exposes its title and
 * description as bindable properties that write straight through to that object and raise change
 * notifications. It also holds a user control and a string for the view to show. The two enabled
 * flags are the inverses of the profile's lock flags and have no setters, so they never raise
 * notifications.
 */
using System.Windows;
using System.Windows.Controls;
using MahApps.Metro.Controls;


namespace BrewerUI
{
    class ProfileEditorViewModel : ViewModelBase
    {
        System.Windows.Controls.UserControl Content;
        string Current;
        ProfileData profile_;

        /// <summary>
        /// Only the reference is kept, so edits made through this view model change the caller's
        /// ProfileData object itself.
        /// </summary>
        public ProfileEditorViewModel(ProfileData Profile)
        {
            profile_ = Profile;
        }

        internal void SetNewContent(UserControl Content)
        {
            // Goes through the ContentWindow setter rather than the field, so the view is notified
            // of the new content.
            ContentWindow = Content;
        }

        public UserControl ContentWindow
        {
            get { return this.Content; }
            set
            {
                this.Content = value;
                this.OnPropertyChanged("ContentWindow");
            }
        }

        public string CurrentWindow
        {
            get { return this.Current; }
            set
            {
                this.Current = value;
                this.OnPropertyChanged("CurrentWindow");
            }
        }

        public string ProfileName
        {
            get { return profile_.Title; }
            set
            {
                profile_.Title = value;
                this.OnPropertyChanged("ProfileName");
            }
        }

        public string ProfileDescription
        {
            get { return profile_.Description; }
            set
            {
                profile_.Description = value;
                this.OnPropertyChanged("ProfileDescription");
            }
        }
        /// <summary>
        /// A locked title means the name field is disabled, so the view reads this value only when
        /// it binds.
        /// </summary>
        public bool ProfileNameEnabled
        {
            get { return !profile_.TitleLocked; }
        }
        public bool ProfileDescriptionEnabled
        {
            get { return !profile_.DescriptionLocked; }
        }
    }
}
