/*
 * Runs a WPF window for editing one profile. A column of radio buttons picks which settings page
 * is shown, and each page is built anew over the same Profile.Model and placed in the view model's
 * ContentWindow. Localized title and menu texts come from ProxyFrameworkElement objects whose
 * UpdateView callbacks re-run UpdateTitle or UpdateMenu, and WindowIsVisibleChanged passes the
 * window's visibility on to each of them. Cancel, save, delete, reset and duplicate go through
 * ProfileManager, and each first asks for confirmation in a MahApps dialog. The public flags
 * NewProfileCreated and ProfileWasSaved record what happened while the window was open.
 */
using System;
using System.Windows;
using MahApps.Metro.Controls.Dialogs;
using MahApps.Metro.Controls;
using System.Windows.Controls;
using BrewerUI.Localize;
using System.ComponentModel;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for ProfileEditor.xaml
    /// </summary>
    public partial class ProfileEditor : MetroWindow
    {
        /// <summary>
        /// Localized texts placed before and after the profile title in the window title; both must
        /// be assigned before UpdateTitle runs, because it reads their Content.
        /// </summary>
        private ProxyFrameworkElement WindowTitleHandler1;
        private ProxyFrameworkElement WindowTitleHandler2;
        /// <summary>
        /// One proxy per context-menu entry; UpdateMenu copies their Content into the matching menu
        /// item texts.
        /// </summary>
        private ProxyFrameworkElement HBAdd;
        private ProxyFrameworkElement HBEdit;
        private ProxyFrameworkElement HBDelete;
        private ProxyFrameworkElement HBReset;
        private ProxyFrameworkElement HBPrinter;

        /// <summary>
        /// Replaced together with DataContext when CreateANewProfile switches the window to the
        /// duplicated profile.
        /// </summary>
        private ProfileEditorViewModel ViewModel;
        private ProfileManager profileManager_;
        public ProfileData Profile { get; internal set; }

        /// <summary>
        /// Set to true only by CreateANewProfile; ProfileWasSaved is set only when the user
        /// confirms the save dialog.
        /// </summary>
        public bool NewProfileCreated;
        public bool ProfileWasSaved;

        /// <summary>
        /// A blank prefix or suffix is dropped together with its separating space, e.g. p1 "Edit",
        /// title "Default", p2 empty gives "... | Edit Default" with no trailing space.
        /// </summary>
        public void UpdateTitle()
        {
            var p1 = WindowTitleHandler1.Content;
            var p2 = WindowTitleHandler2.Content;
            Title = "ALVAVEX pdf brewer | " + (string.IsNullOrWhiteSpace(p1) ? "" : p1 + " ") + Profile.Title + (string.IsNullOrWhiteSpace(p2) ? "" : " " + p2);
        }

        public ProfileEditor(ProfileData ProfileData, ProfileManager profileManager)
        {
            profileManager_ = profileManager;
            Profile = ProfileData;

            // DataContext is set before InitializeComponent, so the XAML bindings see the view
            // model from the start; the named controls used below exist only after
            // InitializeComponent.
            ViewModel = new ProfileEditorViewModel(Profile);
            DataContext = ViewModel;

            InitializeComponent();

            /* window title translations */

            WindowTitleHandler1 = new ProxyFrameworkElement
            {
                Name = "ProfileEditorTitle1",
                UpdateView = UpdateTitle
            };
            WindowTitleHandler2 = new ProxyFrameworkElement
            {
                Name = "ProfileEditorTitle2",
                UpdateView = UpdateTitle
            };

            // The converter is called directly with the proxy as its value to fill Content once at
            // start; later changes arrive through the UpdateView callback.
            WindowTitleHandler1.Content = (String)new LocalizeConverter().Convert(WindowTitleHandler1, null, null, null);
            WindowTitleHandler2.Content = (String)new LocalizeConverter().Convert(WindowTitleHandler2, null, null, null);
            // Called only after both handlers are assigned, since UpdateTitle reads both of them.
            UpdateTitle();

            // Hidden, not Collapsed, so the delete button keeps its place in the layout for
            // read-only profiles.
            DeleteProfile.Visibility = (Profile.Editable) ? Visibility.Visible : Visibility.Hidden;

            /* first window to active */
            ViewModel.ContentWindow = new ProfileSave(Profile.Model);

            // The output-format radio follows the model's UseTiff property; the save page is then
            // marked as current, matching the ProfileSave page created just above.
            if (Profile.Model.GetProperty("UseTiff").asBool())
                ProfileEditorTIFF.IsChecked = true;
            else
                ProfileEditorPDF.IsChecked = true;
            ProfileEditorSaveMenu.IsChecked = true;
            // Recording the save page as current makes a later click on it a no-op in setActive
            // instead of a rebuild.
            ViewModel.CurrentWindow = "ProfileEditorSaveMenu";
            NewProfileCreated = false;

            // Builder receives each field by ref and assigns it; every menu proxy refreshes all
            // five texts through UpdateMenu.
            ProxyFrameworkElement.Builder(ref HBAdd, "ProfileEditorDuplicateProfile", () => UpdateMenu(), false);
            ProxyFrameworkElement.Builder(ref HBEdit, "ProfileEditorEditProfile", () => UpdateMenu(), false);
            ProxyFrameworkElement.Builder(ref HBDelete, "ProfileEditorDeleteProfile", () => UpdateMenu(), false);
            ProxyFrameworkElement.Builder(ref HBReset, "ProfileEditorResetProfile", () => UpdateMenu(), false);
            ProxyFrameworkElement.Builder(ref HBPrinter, "ProfileEditorCreatePrinter", () => UpdateMenu(), true);
        }

        private void UpdateMenu()
        {
            ProfileEditorDuplicateProfile.Text = HBAdd.Content;
            ProfileEditorEditProfile.Text = HBEdit.Content;
            ProfileEditorDeleteProfile.Text = HBDelete.Content;
            ProfileEditorResetProfile.Text = HBReset.Content;
            ProfileEditorCreatePrinter.Text = HBPrinter.Content;
        }

        /// <summary>
        /// The PDF and TIFF radios are format switches, not pages: clicking one redirects to the
        /// checked page of that group, e.g. TIFF with the fonts page checked opens
        /// ProfileEditorTIFFFonts. Senders that are not RadioButtons are ignored.
        /// </summary>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            if (!(sender is RadioButton))
                return;
            var option = sender as RadioButton;
            if (option.Name == "ProfileEditorPDF")
                option = getPDFCheckedPage();
            if (option.Name == "ProfileEditorTIFF")
                option = getTIFFCheckedPage();
            setActive(option);
        }

        /// <summary>
        /// Returns on null or on the page already shown, so re-clicking the current page keeps its
        /// existing page object instead of building a new one.
        /// </summary>
        private void setActive(RadioButton option)
        {
            if (option == null || ViewModel.CurrentWindow == option.Name)
                return;
            ViewModel.CurrentWindow = option.Name;
            setActive(ViewModel.CurrentWindow);
        }

        /// <summary>
        /// Maps a radio button name to a newly constructed page over Profile.Model; a name matching
        /// none of these leaves ContentWindow unchanged. Some names differ from the page class,
        /// e.g. ProfileEditorOutlines opens ProfileBookmarks.
        /// </summary>
        private void setActive(string name)
        {
            if (name == "ProfileEditorSaveMenu")
                ViewModel.ContentWindow = new ProfileSave(Profile.Model);
            if (name == "ProfileEditorMetadata")
                ViewModel.ContentWindow = new ProfileMetadata(Profile.Model);
            if (name == "ProfileEditorPDFSecurity")
                ViewModel.ContentWindow = new ProfileSecurity(Profile.Model);
            if (name == "ProfileEditorStamp")
                ViewModel.ContentWindow = new ProfileStamp(Profile.Model);
            if (name == "ProfileEditorLinks")
                ViewModel.ContentWindow = new ProfileLinks(Profile.Model);
            if (name == "ProfileEditorPDFSignature")
                ViewModel.ContentWindow = new ProfileSignature(Profile.Model);
            if (name == "ProfileEditorAttachments")
                ViewModel.ContentWindow = new ProfileAttachments(Profile.Model);
            if (name == "ProfileEditorMerging")
                ViewModel.ContentWindow = new ProfileMerging(Profile.Model);
            if (name == "ProfileEditorStationery")
                ViewModel.ContentWindow = new ProfileStationery(Profile.Model);
            if (name == "ProfileEditorOutlines")
                ViewModel.ContentWindow = new ProfileBookmarks(Profile.Model);
            if (name == "ProfileEditorPDFFonts")
                ViewModel.ContentWindow = new ProfilePDFFonts(Profile.Model);
            if (name == "ProfileEditorDisplay")
                ViewModel.ContentWindow = new ProfileDisplay(Profile.Model);
            if (name == "ProfileEditorPDFCompress")
                ViewModel.ContentWindow = new ProfilePDFCompress(Profile.Model);
            if (name == "ProfileEditorColorspace")
                ViewModel.ContentWindow = new ProfileColorspace(Profile.Model);
            if (name == "ProfileEditorTIFFCompress")
                ViewModel.ContentWindow = new ProfileTIFFCompress(Profile.Model);
            if (name == "ProfileEditorAction")
                ViewModel.ContentWindow = new ProfileAction(Profile.Model);
            if (name == "ProfileEditorTIFFFonts")
                ViewModel.ContentWindow = new ProfileTIFFAdvanced(Profile.Model);
            if (name == "ProfileEditorEInvoice")
                ViewModel.ContentWindow = new ProfileEInvoice(Profile.Model);
            if (name == "ProfileEditorForms")
                ViewModel.ContentWindow = new ProfileForms(Profile.Model);
        }

        /// <summary>
        /// Checks the PDF-group pages in a fixed order and returns the first checked one. When none
        /// is checked, e.g. while the save page is active, it falls back to the PDF compression
        /// page.
        /// </summary>
        private RadioButton getPDFCheckedPage()
        {
            if (ProfileEditorPDFCompress.IsChecked == true)
                return ProfileEditorPDFCompress;
            if (ProfileEditorDisplay.IsChecked == true)
                return ProfileEditorDisplay;
            if (ProfileEditorPDFSecurity.IsChecked == true)
                return ProfileEditorPDFSecurity;
            if (ProfileEditorColorspace.IsChecked == true)
                return ProfileEditorColorspace;
            if (ProfileEditorAttachments.IsChecked == true)
                return ProfileEditorAttachments;
            if (ProfileEditorOutlines.IsChecked == true)
                return ProfileEditorOutlines;
            if (ProfileEditorLinks.IsChecked == true)
                return ProfileEditorLinks;
            if (ProfileEditorPDFFonts.IsChecked == true)
                return ProfileEditorPDFFonts;
            if (ProfileEditorStationery.IsChecked == true)
                return ProfileEditorStationery;
            if (ProfileEditorEInvoice.IsChecked == true)
                return ProfileEditorEInvoice;
            if (ProfileEditorForms.IsChecked == true)
                return ProfileEditorForms;
            return ProfileEditorPDFCompress;
        }

        /// <summary>
        /// Same lookup for the TIFF group, falling back to the TIFF compression page.
        /// </summary>
        private RadioButton getTIFFCheckedPage()
        {
            if (ProfileEditorTIFFCompress.IsChecked == true)
                return ProfileEditorTIFFCompress;
            if (ProfileEditorTIFFFonts.IsChecked == true)
                return ProfileEditorTIFFFonts;
            return ProfileEditorTIFFCompress;
        }

        /// <summary>
        /// Asks only when the profile is both modified and editable; read-only or unchanged
        /// profiles close at once. "No" keeps the window open, and any other answer rolls the
        /// profile back before closing.
        /// </summary>
        private async void CancelClick(object sender, RoutedEventArgs e)
        {
            /* no changes made ? close */
            if (Profile.HasModifications() && Profile.Editable)
            {
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalYes"),
                    NegativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalNo")
                };


                if ((await DialogManager.ShowMessageAsync(this, (string)PublicVoidProxyElements.Peek("GlobalInformation"), (string)PublicVoidProxyElements.Peek("ProfileEditorDiscard"), MessageDialogStyle.AffirmativeAndNegative, settings)) == MessageDialogResult.Negative) 
                    return;
                Profile.Rollback();
            }

            Close();
        }

        /// <summary>
        /// An unchanged profile simply closes. A modified read-only profile shows a notice and
        /// stays open. For an editable profile, "Cancel" keeps the window open, and "Save" writes
        /// all profiles through SaveProfiles and sets ProfileWasSaved.
        /// </summary>
        private async void SaveProfileClick(object sender, RoutedEventArgs e)
        {
            if (Profile.HasModifications())
            {
                if (Profile.Editable)
                {
                    /* propose to save the profile file */
                    var settings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalSave"),
                        NegativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalCancel"),
                        DefaultButtonFocus = MessageDialogResult.Affirmative
                    };

                    var result = await DialogManager.ShowMessageAsync(this, (string)PublicVoidProxyElements.Peek("GlobalInformation"), (string)PublicVoidProxyElements.Peek("ProfileEditorSaveProfile"), MessageDialogStyle.AffirmativeAndNegative, settings);
                    if (result == MessageDialogResult.Negative)
                        return;
                    // A dialog result other than Affirmative or Negative skips saving and still
                    // reaches Close below.
                    if (result == MessageDialogResult.Affirmative)
                    {
                        profileManager_.SaveProfiles();
                        ProfileWasSaved = true;
                    }
                } else
                {
                    var settings = new MetroDialogSettings()
                    {
                        AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalOk"),
                    };
                    await DialogManager.ShowMessageAsync(this, (string)PublicVoidProxyElements.Peek("GlobalInformation"), (string)PublicVoidProxyElements.Peek("ProfileEditorReadOnlyEnabled"), MessageDialogStyle.Affirmative, settings);
                    return;
                }
            }
            Close();
        }

        /// <summary>
        /// Duplicates the current profile and switches the window to it. The user first names it in
        /// a modal NewProfile dialog; a cancel there returns false and changes nothing.
        /// </summary>
        private bool CreateANewProfile()
        {
            /* ask the new profile name */
            var form = new NewProfile(profileManager_.GetProfiles(), Profile, true);
            form.Owner = this;
            form.WindowStartupLocation = WindowStartupLocation.CenterOwner;
            form.ShowDialog();

            if (form.Canceled)
                return false;

            var formModel = (NewProfileViewModel)form.DataContext;

            /* client/server sync impossible with identical file names */
            var profiled = new ProfileData(Guid.NewGuid().ToString(), profileManager_.Connector, formModel.Title, formModel.Description, false, false);
            // The new profile takes over the current Model object before its configuration
            // properties are copied from the old profile's path to the new one. If the copy fails,
            // false is returned before the old profile or the collection is touched.
            profiled.Model = Profile.Model;
            if (!profileManager_.Connector.copyProperties("Profiles/" + profiled.ID + "/Configuration", "Profiles/" + Profile.ID + "/Configuration"))
                return false;

            // Only after the copy succeeds does the old profile get reinitModel and give way to
            // the new one in Profile.
            Profile.reinitModel();
            Profile = profiled;
            profiled.SetChanged();

            /* add the profile to collection */
            profileManager_.AddProfile(Profile);
            NewProfileCreated = true;
            profileManager_.SaveProfiles();

            /* open a new profile setup screen */
            ViewModel = new ProfileEditorViewModel(Profile);
            DataContext = ViewModel;

            ViewModel.ContentWindow = new ProfileSave(Profile.Model);

            return true;
        }

        /// <summary>
        /// Removes the profile and closes only after a "Yes"; the button is hidden for read-only
        /// profiles in the constructor.
        /// </summary>
        private async void DeleteProfileClick(object sender, RoutedEventArgs e)
        {
            var settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalYes"),
                NegativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalNo"),
            };

            if ((await DialogManager.ShowMessageAsync(this, (string)PublicVoidProxyElements.Peek("GlobalWarning"), (string)PublicVoidProxyElements.Peek("ProfileEditorDelete"), MessageDialogStyle.AffirmativeAndNegative, settings)) == MessageDialogResult.Affirmative)
            {
                profileManager_.RemoveProfile(Profile);
                Close();
            }
        }

        private void EditClick(object sender, RoutedEventArgs e)
        {
            ProfileHeader.SetStatus(true);
        }

        /// <summary>
        /// Read-only profiles get a one-time notice when the window loads; editable ones get none.
        /// </summary>
        private async void WindowLoaded(object sender, RoutedEventArgs e)
        {
            if (!Profile.Editable)
            {
                var settings = new MetroDialogSettings()
                {
                    AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalOk"),
                };
                await DialogManager.ShowMessageAsync(this, (string)PublicVoidProxyElements.Peek("GlobalInformation"), (string)PublicVoidProxyElements.Peek("ProfileEditorReadOnlyEnabled"), MessageDialogStyle.Affirmative, settings);
            }
        }

        /// <summary>
        /// After ProfileManager resets the profile, the page currently shown is told that all
        /// properties changed, so its bindings re-read the reset values without rebuilding the
        /// page.
        /// </summary>
        private async void ResetClick(object sender, RoutedEventArgs e)
        {
            var settings = new MetroDialogSettings()
            {
                AffirmativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalYes"),
                NegativeButtonText = (string)PublicVoidProxyElements.Peek("GlobalNo"),
            };

            if ((await DialogManager.ShowMessageAsync(this, (string)PublicVoidProxyElements.Peek("GlobalWarning"), (string)PublicVoidProxyElements.Peek("ProfileEditorReset"), MessageDialogStyle.AffirmativeAndNegative, settings)) == MessageDialogResult.Affirmative)
            {
                profileManager_.ResetProfile(Profile);

                var gr = ViewModel.ContentWindow.DataContext as ViewModelBase;
                gr.NotifyAllPropertiesHaveChanged();
            }
        }

        /* create a printer for this profile */
        private async void CreatePrinterClick(object sender, RoutedEventArgs e)
        {
            // ShowInputAsync returns null when the dialog is cancelled; null or blank names skip
            // printer creation.
            var name = await DialogManager.ShowInputAsync(this, (string)PublicVoidProxyElements.Peek("ProfileEditorCreatePrinter"), (string)PublicVoidProxyElements.Peek("ProfileEditorCreatePrinterMessage"));
            if (string.IsNullOrWhiteSpace(name))
                return;
            // Both properties are set on the connector before the "createprinter" command runs,
            // which reads the selected profile and the printer name.
            profileManager_.Connector.setProperty("SelectedProfile", Profile.ID);
            profileManager_.Connector.setProperty("CreatePrinterName", name);
            profileManager_.Connector.execute("createprinter");
        }

        /* duplicate the current profile */
        private void AddClick(object sender, RoutedEventArgs e)
        {
            if (CreateANewProfile())
                ViewModel.NotifyAllPropertiesHaveChanged();
        }

        /// <summary>
        /// Forwards the window's visibility to all seven proxies, keeping their visibility in step
        /// with the window.
        /// </summary>
        private void WindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            WindowTitleHandler1.IsVisible = IsVisible;
            WindowTitleHandler2.IsVisible = IsVisible;
            HBAdd.IsVisible = IsVisible;
            HBEdit.IsVisible = IsVisible;
            HBDelete.IsVisible = IsVisible;
            HBReset.IsVisible = IsVisible;
            HBPrinter.IsVisible = IsVisible;
        }

        /// <summary>
        /// Opens the button's context menu below the button with its right edge aligned near the
        /// button's right edge.
        /// </summary>
        private void UserDropDownMenuClick(object sender, RoutedEventArgs e)
        {
            (sender as Button).ContextMenu.IsEnabled = true;
            (sender as Button).ContextMenu.PlacementTarget = (sender as Button);
            (sender as Button).ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
            (sender as Button).ContextMenu.CustomPopupPlacementCallback = (popupSize, targetSize, offset) =>
            {
                return new[]
                {
                    new System.Windows.Controls.Primitives.CustomPopupPlacement
                    {
                        // The offset is relative to the button: for a 30 px wide, 20 px high
                        // button and a 150 px wide menu, the point is (-114, 22), so the menu's
                        // right edge sits 6 px past the button's right edge and 2 px below it.
                        Point = new Point(
                          targetSize.Width - popupSize.Width + 6,
                          targetSize.Height + 2)
                    }
                };
            };
            (sender as Button).ContextMenu.IsOpen = true;
        }
    }
}
