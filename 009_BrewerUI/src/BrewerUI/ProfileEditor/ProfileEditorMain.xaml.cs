/*
 * Code-behind for the profile editor page. Each button or menu click asks the user through a
 * DialogOverlay on the hosting WindowNeo. When the user picks Button1 it hands the change to the
 * ProfileEditorViewModel taken from DataContext. Save checks for issues first, then needs
 * modifications and an editable profile before it confirms, saves and closes. The two combo boxes
 * record the chosen format and keep the view model's format and subformat in step, and no changes
 * are applied during the view model's loading phase. Loading the page disables vertical scrolling
 * on the nearest ancestor ScrollViewer, and unloading sets it back to Auto.
 */
using Alvavex.UI.Neo;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Collections.Generic;
using System.Threading.Tasks;
using ala;
using BrewerUI.Localization;

namespace BrewerUI.ProfileEditor
{
    public partial class ProfileEditorMain : UserControl, IProfilePage
    {
        /// <summary>
        /// Format last picked in the format combo box. ComboBoxSelectionChanged sets it, and
        /// HandleConfictMessageBox reads it to build the conflict question.
        /// </summary>
        private ProfileFormat currentFormatSelection;
        /// <summary>
        /// The value currentFormatSelection held before the most recent non-null format selection.
        /// </summary>
        private ProfileFormat oldFormatSelection;
        /// <summary>
        /// Found on the first load and kept, so the Unloaded handler can reach the same
        /// ScrollViewer.
        /// </summary>
        ScrollViewer ParentScroll;

        public ProfileEditorMain()
        {
            InitializeComponent();
        }

        void CancelButtonClick(object sender, RoutedEventArgs e)
        {
            // Closes the hosting window. This handler never calls SaveProfile.
            Window.GetWindow(this).Close();
        }

        async void SaveButtonClick(object sender, RoutedEventArgs e)
        {
            var ParentWindow = Window.GetWindow(this) as WindowNeo;
            var VM = DataContext as ProfileEditorViewModel;
            
            // A validation message takes priority: the warning is shown and nothing is saved or
            // closed.
            if (VM.ProfileHasIssues(out string message))
            {
                await DialogOverlay.ShowWarningMessage(ParentWindow, message, PublicVoidProxyElements.Peek(bat.Do()));
            }
            else
            {
                // With no modifications, nothing happens and the window stays open.
                if (VM.ProfileHasModifications)
                {
                    if (VM.IsProfileEditable)
                    {
                        var VMResult = await DialogOverlay.ShowInformationMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.nq()), PublicVoidProxyElements.Peek(bat.kq()), PublicVoidProxyElements.Peek(bat.Kr()));

                        // Only Button1 saves and closes. Any other result leaves the editor open
                        // with its changes intact.
                        switch (VMResult)
                        {
                            case DialogOverlayResult.Button1:
                                // The save runs before Close, so the profile is written while the
                                // window still exists.
                                VM.SaveProfile();
                                ParentWindow.Close();
                                break;
                        }
                    }
                    else
                    {
                        // Modifications exist but the profile cannot be edited, so an error is
                        // shown instead of saving.
                        await DialogOverlay.ShowErrorMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.nO()), PublicVoidProxyElements.Peek(bat.Do()));
                    }
                }
            }
        }

        void ProfileOptionsClick(object sender, RoutedEventArgs e)
        {
            var button = sender as Button;

            if (button != null)
            {
                // The menu is opened from code on a normal click, so its target and placement are
                // set here each time.
                button.ContextMenu.IsEnabled = true;
                button.ContextMenu.PlacementTarget = button;
                button.ContextMenu.Placement = System.Windows.Controls.Primitives.PlacementMode.Custom;
                button.ContextMenu.CustomPopupPlacementCallback = (popupSize, targetSize, offset) =>
                {
                    // Aligns the menu's right edge with the button's right edge. For example, a
                    // 200-wide popup on a 40-wide button gives x = -160, so the menu extends to
                    // the left. With y = 0 the menu's top sits level with the button's top.
                    var x = -1 * (popupSize.Width - targetSize.Width);
                    var y = 0;

                    return new System.Windows.Controls.Primitives.CustomPopupPlacement[]
                    {
                        new System.Windows.Controls.Primitives.CustomPopupPlacement() { Point = new Point(x, y) },
                    };
                };

                button.ContextMenu.IsOpen = true;
            }
        }

        /// <summary>
        /// Builds the conflict question in this order: format description, optional subformat
        /// description, localized text, then conflicted card names from the view model. Returns
        /// true only when the user picks Button1.
        /// </summary>
        private async Task<bool> HandleConfictMessageBox(Enum currentSubFormatSelection)
        {
            var ParentWindow = Window.GetWindow(this) as WindowNeo;
            var VM = DataContext as ProfileEditorViewModel;

            // Formato actual
            string formatDescription = EnumUtils.GetEnumDescription(currentFormatSelection);
            // Subformato al que se pretende acceder
            string subFormatDescription = EnumUtils.GetEnumDescription(currentSubFormatSelection);

            // When the format and subformat descriptions match, the name appears only once.
            if (!formatDescription.Equals(subFormatDescription))
            {
                formatDescription += bat.cs() + EnumUtils.GetEnumDescription(currentSubFormatSelection); // Nombre del subformato
            }

            // The format part, the localized text and the conflicted names are joined with
            // bat.at() separators.
            var question = formatDescription + bat.at() + PublicVoidProxyElements.Peek(bat.kr()) + bat.at() + VM.GetNamesFromConflictedCards();

            return (await DialogOverlay.ShowMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.hn()), question, PublicVoidProxyElements.Peek(bat.Ke()), PublicVoidProxyElements.Peek(bat.Kj()), null, DialogOverlayImage.Information) == DialogOverlayResult.Button1);
        }

        private void ComboBoxSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var VM = DataContext as ProfileEditorViewModel;
            Enum newValue = (sender as ComboBox).SelectedItem as Enum;

            // A cleared or non-enum selection gives null and leaves both fields unchanged.
            if (newValue != null)
            {
                // The current value moves to old before it is overwritten, so the previous choice
                // is kept.
                this.oldFormatSelection = currentFormatSelection;
                this.currentFormatSelection = (ProfileFormat)newValue;
            }
        }

        private void ComboBoxSubSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var VM = DataContext as ProfileEditorViewModel;
            var cb = sender as ComboBox;
            Enum newValue = cb.SelectedItem as Enum;

            // Conflicts are handled on every non-null selection. Format changes are applied only
            // outside the view model's loading phase.
            if (cb.SelectedItem != null)
            {
                VM.HandleConflicts();

                if (!VM.IsLoadingFormatSubFormatValues())
                {
                    VM.ApplyFormatChanges();
                }
            }

            // Loading ends once the selection matches the view model's last subformat value to
            // load. This check runs after the one above, so that last value itself is not applied.
            if (cb.SelectedItem != null && VM.isLoadingLastSubFormatValue(newValue))
            {
                VM.EndLoadingFormatSubFormatValues();
            }
        }

        private void EditProfileClick(object sender, RoutedEventArgs e)
        {
            // Only switches the header's status; the view model is not touched.
            ProfileHeader.SetStatus(true);
        }

        private async void NewProfileClick(object sender, RoutedEventArgs e)
        {
            var VM = DataContext as ProfileEditorViewModel;
            var ParentWindow = Window.GetWindow(this) as WindowNeo;
            var texts = new List<OverlayTextInput>();

            // The inputs are prefilled with the current name and description. Because of the order
            // they are added, Texts[0] is the name and Texts[1] is the description.
            texts.Add(new OverlayTextInput(PublicVoidProxyElements.Peek(bat.Lx()) + bat.VV(), VM.ProfileName));
            texts.Add(new OverlayTextInput(PublicVoidProxyElements.Peek(bat.LX()) + bat.VV(), VM.ProfileDescription));

            var result = await DialogOverlay.ShowMultipleInput(ParentWindow, PublicVoidProxyElements.Peek(bat.LW()), PublicVoidProxyElements.Peek(bat.LU()), texts, PublicVoidProxyElements.Peek(bat.Do()), PublicVoidProxyElements.Peek(bat.KH()));

            // The profile is created only on Button1. Any other result discards the entered texts.
            if (result.OverlayResult == DialogOverlayResult.Button1)
            {
                VM.CreateNewProfile(result.Texts[0], result.Texts[1]);
            }
        }

        private async void DeleteProfileClick(object sender, RoutedEventArgs e)
        {
            var ParentWindow = Window.GetWindow(this) as WindowNeo;
            var result = await DialogOverlay.ShowWarningMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.NU()), PublicVoidProxyElements.Peek(bat.kq()), PublicVoidProxyElements.Peek(bat.Kr()));

            if (result == DialogOverlayResult.Button1)
            {
                // The window closes only when RemoveProfile returns true. Otherwise an information
                // message is shown and the editor stays open.
                if ((DataContext as ProfileEditorViewModel).RemoveProfile())
                {
                    Window.GetWindow(this).Close();
                }
                else
                {
                    await DialogOverlay.ShowInformationMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.Nu()), PublicVoidProxyElements.Peek(bat.Do()));
                }
            }
        }

        private async void RestoreProfileClick(object sender, RoutedEventArgs e)
        {
            var ParentWindow = Window.GetWindow(this) as WindowNeo;
            var result = await DialogOverlay.ShowWarningMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.no()), PublicVoidProxyElements.Peek(bat.kq()), PublicVoidProxyElements.Peek(bat.Kr()));

            // The reset runs only on Button1, and the window stays open afterwards.
            if (result == DialogOverlayResult.Button1)
            {
                (DataContext as ProfileEditorViewModel).ResetProfile();
            }
        }

        private async void CreatePrinterClick(object sender, RoutedEventArgs e)
        {
            var ParentWindow = Window.GetWindow(this) as WindowNeo;
            var VM = DataContext as ProfileEditorViewModel;
            var result = await DialogOverlay.ShowInput(ParentWindow, PublicVoidProxyElements.Peek(bat.NT()), PublicVoidProxyElements.Peek(bat.Nt()), VM.ProfileName, PublicVoidProxyElements.Peek(bat.nm()), PublicVoidProxyElements.Peek(bat.nN()), PublicVoidProxyElements.Peek(bat.KH()));

            // Button3 cancels. Button1 and Button2 both create a printer, and the bool passed on
            // says whether Button1 was pressed.
            if (result.OverlayResult != DialogOverlayResult.Button3)
            {
                // An empty or whitespace-only name is refused with an error, and no printer is
                // created.
                if (String.IsNullOrWhiteSpace(result.Text))
                {
                    await DialogOverlay.ShowErrorMessage(ParentWindow, PublicVoidProxyElements.Peek(bat.NS()), PublicVoidProxyElements.Peek(bat.Do()));
                }
                else
                {
                    VM.CreateFixedProfilePrinter(result.Text, result.OverlayResult == DialogOverlayResult.Button1);
                }
            }
        }

        private void MainLoaded(object sender, RoutedEventArgs e)
        {
            // The ancestor is looked up only once; later loads reuse the stored ScrollViewer.
            if (ParentScroll == null)
            {
                ParentScroll = UIHelper.FindAncestor<ScrollViewer>(this);
            }

            ParentScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Disabled;
        }

        private void MainUnloaded(object sender, RoutedEventArgs e)
        {
            // Sets Auto rather than restoring the value that was there before MainLoaded ran.
            ParentScroll.VerticalScrollBarVisibility = ScrollBarVisibility.Auto;
        }

        /// <summary>
        /// Requires DataContext to be a ProfileEditorViewModel; any other type gives null and the
        /// property access throws.
        /// </summary>
        public string LocalizedTitle => (DataContext as ProfileEditorViewModel).LocalizedTitle;

        private void OpenFeedbackClick(object sender, RoutedEventArgs e)
        {
            (DataContext as ProfileEditorViewModel).OpenFeedback = true;
        }

        private void AvailableInPrintersClick(object sender, RoutedEventArgs e)
        {
            var VM = DataContext as ProfileEditorViewModel;
            // The page is built on the view model's Model and current Profile.
            var Page = new AvailableInPrinters(VM.Model, VM.Profile);

            // ApplyPrintersChanges is passed as the callback that NavigateTo runs when the page's
            // changes are to be applied.
            VM.NavigateTo(Page, ApplyPrintersChanges);

            // Local function that captures Page and VM. It sets ProfilesMustReload only when
            // ApplyChanges succeeds, and returns that same result.
            async Task<bool> ApplyPrintersChanges()
            {
                if (await Page.ApplyChanges())
                {
                    VM.ProfilesMustReload = true;

                    return true;
                }

                return false;
            }
        }
    }
}
