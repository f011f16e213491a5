/*
 * Steps through a list of ObjectInspectorControl pages with Back and Next buttons, passing over
 * pages whose Skip is true. Setup must run before any navigation: it stores the pages, a
 * selection-clearing callback and the resource manager, sets the index to -1 and moves to the
 * first page that is not skipped. Each move first commits the shown page, then Go swaps the
 * PropertyChanged subscription, localizes the new page, raises a change for CurrentControl so the
 * bound view updates, and refreshes the buttons and the step label. Moving past the last page
 * raises Finished(true), and errors during navigation or commit are logged, not thrown.
 */
namespace AddinRibbon.UA
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;
    using AddinRibbon.Utils;
    using static AddinRibbon.Utils.ThemeUtils;

    /// <summary>
    /// Interaction logic for UAWizardMain.xaml
    /// </summary>
    public sealed partial class UAWizardMain : UserControl, INotifyPropertyChanged {

        /// <summary>
        /// In this class Finished is raised only with true.
        /// </summary>
        public delegate void FinishedEventHandler(bool Success);

        private List<ObjectInspectorControl> Pages;
        private CustomResourceManager Manager;
        private Action ClearSelection;
        /// <summary>
        /// Equal to the page count, so an index equal to it is past the end.
        /// </summary>
        private int PageIndexMax;

        public Theme CurrentTheme { get; private set; }
        private bool HighContrast => SystemParameters.HighContrast;

        public UAWizardMain() {
            // The control is its own binding source, and NotifyChange tells the bound view when a
            // property changes.
            this.DataContext = this;
            this.InitializeComponent();
        }
        
        public int PageIndex { get; set; }

        public ObjectInspectorControl CurrentControl { get; set; }

        public event PropertyChangedEventHandler PropertyChanged;

        public event FinishedEventHandler Finished;

        internal void Setup(
            List<ObjectInspectorControl> Pages, 
            Action ClearSelection,
            CustomResourceManager Manager) {
            this.Pages = Pages;
            this.Manager = Manager;
            this.ClearSelection = ClearSelection;
            // Starts before the first page, so the GoNext call below lands on index 0 or the first
            // page that is not skipped.
            this.PageIndex = -1;    
            this.PageIndexMax = Pages.Count;
            this.GoNext();
            this.Button2.Focus();
        }

        public void NotifyChange(string Property = "") {
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Property));
        }

        // Control logic methods below
        private void GoPrevious() {
            try {

                // Commits even when there is no earlier page, so Back on the first page still
                // passes on the edits.
                this.CommitCurrentControl();
                if (this.PageIndex - 1 < 0) {
                    return;
                }

                // Skipped pages are stepped over by recursion; if every earlier page is skipped,
                // the index and the shown page stay as they are.
                if (this.Pages.Take(this.PageIndex).All(P => P.Skip)) {
                    return;
                }

                // Example: at index 3 with page 2 skipped and page 1 not, the index drops to 2 and
                // the recursive call, which commits the same page again, moves to 1.
                if (this.Pages[this.PageIndex - 1].Skip) {
                    --this.PageIndex;
                    this.GoPrevious();
                    return;
                }

                this.Go(--this.PageIndex);
            } catch (Exception Ex) {
                QuickLogger.LogError($"Error when going to the previous page: {Ex}");
            }
        }

        private void GoNext() {
            try {
                this.CommitCurrentControl();
                // Index is greater than all pages (Finish)
                if (this.PageIndex + 1 >= this.PageIndexMax) {
                    // Note that response is returned when on the final page
                    this.Finished?.Invoke(true);
                    return;
                }

                // If we would skip the next page, recursively call / go next
                // until we find the page we can go to
                if (this.Pages[this.PageIndex + 1].Skip) {
                    ++this.PageIndex;
                    this.GoNext();
                    return;
                }

                // Pre-increment, so Go gets the new index.
                this.Go(++this.PageIndex);
            } catch (Exception Ex) {
                QuickLogger.LogError($"Error when going to the next page: {Ex}");
            }
        }

        private void CommitCurrentControl() {
            try {
                this.CurrentControl?.Commit();
            } catch (Exception Ex) {
                QuickLogger.LogError($"Error when running current control commit: {Ex}");
            }
        }

        private void Go(int Index) {
            this.ClearSelection?.Invoke();
            if (this.CurrentControl != null) {
                // Unsubscribing means only the shown page can enable or disable Next.
                this.CurrentControl.PropertyChanged -= this.ControlChanged;
            }

            this.CurrentControl = this.Pages[Index];
            this.CurrentControl.PropertyChanged += this.ControlChanged;
            // Customize runs each time a page is shown, so its text is reloaded then, and the
            // review page rebuilds its language list.
            this.CurrentControl.Customize(this.Manager);

            this.NotifyChange("CurrentControl");
            this.AdaptNavigation();
        }

        private void ControlChanged(object Sender, PropertyChangedEventArgs Event) {
            if (this.CurrentControl == null) {
                return;
            }

            // Button has Move Next on it
            this.Button2.IsEnabled = this.CurrentControl.Ready();
            AdaptStepInformation();
        }

        private void AdaptNavigation() {
            Visibility LeftButtonVisibility = Visibility.Visible;
            string LeftButtonText = "UA_Options_Back";
            string RightButtonText = "UA_Options_Next";
            if (this.PageIndex == 0) {
                LeftButtonVisibility = Visibility.Collapsed;
                RightButtonText = "UA_Options_Begin";
            }

            // In a wizard with one page, index 0 is also the last page, so "Apply" replaces
            // "Begin".
            if (this.PageIndex == this.PageIndexMax - 1) {
                RightButtonText = "UA_Options_Apply";
            }

            // The shared size scope is on only while both buttons are visible.
            Grid.SetIsSharedSizeScope(this.ButtonsGrid, LeftButtonVisibility == Visibility.Visible);
            this.Button1.Visibility = LeftButtonVisibility;
            this.Button1Label.Text = this.Manager.GetString(LeftButtonText);
            this.Button2Label.Text = this.Manager.GetString(RightButtonText);

            AdaptStepInformation();
            if (this.CurrentControl != null) {
                // Readiness is checked again on each switch, because the new page may not raise a
                // change before the user acts.
                this.Button2.IsEnabled = this.CurrentControl.Ready();
            }
        }
        
        private void AdaptStepInformation() {
            Visibility NewVisibility = Visibility.Visible;

            // Hide the text if we are on the first window
            if (this.PageIndex == 0) {
                NewVisibility = Visibility.Collapsed;
            }

            // The step numbers count only pages that are neither Welcome nor skipped; example:
            // Welcome, A, B (skipped), C at index 3 gives 2 as the current step and 2 as the
            // total.
            this.StepLabel.Visibility = NewVisibility;

            // Assume the first visible thing is welcome and ignore it as it's not a content page
            this.StepLabel.Text = string.Format(
                this.Manager.GetString("UA_Options_StepWord"),
                this.Pages.Take(this.PageIndex + 1).Count(P => !(P is ObjectInspectorControlWelcome) && !P.Skip), 
                this.Pages.Count(P => !(P is ObjectInspectorControlWelcome) && !P.Skip));
        }

        // Button callback setup
        private void Button1Click(object sender, RoutedEventArgs e) {
            this.GoPrevious();
        }

        private void Button2Click(object sender, RoutedEventArgs e) {
            this.GoNext();
        }
    }
}
