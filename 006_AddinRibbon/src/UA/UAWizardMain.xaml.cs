/*
 * Runs a WPF wizard that steps through a list of inspector pages with Back and Next buttons. Start
 * stores the pages, the resource manager and a callback, then moves forward from index -1. Each
 * move commits the page being left and steps the index past pages flagged Skip. GoToPage then
 * moves the PropertyChanged subscription to the new page, customizes it and refreshes the buttons
 * and the step counter. Pressing Next past the last page raises Finished(true), and navigation
 * errors are logged rather than thrown.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel;
using AddinRibbon.Utils;
using AddinRibbon.Utils.ThemeUtils;
using System.Windows;
using System.Windows.Controls;

namespace AddinRibbon.UA
{
    /// <summary>
    /// Interaction logic for UAWizardMain.xaml
    /// </summary>
    public sealed partial class UAWizardMain : UserControl, INotifyPropertyChanged
    {
        // Wizard pages
        List<ObjectInspectorControl> _ObjectInspectors;

        // current language resource manager
        CustomResourceManager _resMgr;

        // Wizard state
        Action beforePageChange;
        /// <summary>
        /// Set once in Start from the page list's count and used as the upper bound for forward
        /// navigation.
        /// </summary>
        int _PageCount;
        
        public Theme CurrentTheme { get; private set; }

        private bool IsHighContrast()
        {
            return System.Windows.SystemParameters.HighContrast;
        }

        public event PropertyChangedEventHandler PropertyChanged;
        public UAWizardMain()
        {
            // The control is set as its own data context before the XAML loads, so bindings such
            // as CurrentControl resolve against this instance.
            this.DataContext = this;
            InitializeComponent();
        }

        int _PageIndex;
        public int PageIndex
        {
            get
            {
                return _PageIndex;
            }
            set
            {
                _PageIndex = value;
            }
        }

        ObjectInspectorControl _CurrentControl;
        public ObjectInspectorControl CurrentControl
        {
            get
            {
                return _CurrentControl;
            }
            set
            {
                _CurrentControl = value;
            }
        }

        public delegate void FinishedEventHandler(bool Success);
        public event FinishedEventHandler Finished;

        /// <summary>
        /// Must run before any button click, because _ObjectInspectors and _resMgr stay null until
        /// it does.
        /// </summary>
        internal void Start(List<ObjectInspectorControl> Pages, Action OnBeforeNextStep, CustomResourceManager ResMgr)
        {
            _ObjectInspectors = Pages;
            _resMgr = ResMgr;
            beforePageChange = OnBeforeNextStep;
            // Starting at -1 lets the first GoToNextPage land on index 0, or on the first page not
            // flagged Skip.
            _PageIndex = -1;
            _PageCount = Pages.Count;

            // With an empty list, or with every page skipped, this raises Finished(true) at once
            // and shows no page.
            GoToNextPage();

            nextButton.Focus();
        }

        /// <summary>
        /// Causes Data Binding to update a changed element
        /// </summary>
        /// <param name="Property">Name of Property to Update</param>
        public void NotifyChange(string Property = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Property));
        }


        #region Events

        private void GoToPreviousPage()
        {
            try
            {
                // Commit handles its own exceptions, so a failing page commit still lets
                // navigation continue.
                Commit();
                // Go to last non skipped page
                if (_PageIndex - 1 >= 0)
                {
                    // The pre-decrement moves PageIndex even onto a skipped page, and each
                    // recursive call steps one more page back.
                    if (_ObjectInspectors[--PageIndex].Skip)
                    {
                        GoToPreviousPage();
                        return;
                    }
                    GoToPage(PageIndex);
                }
            }
            catch (Exception ex)
            {
                QuickLogger.LogError($"Failure in \"GoToPreviousPage\": {ex}");
            }
        }

        private void GoToNextPage()
        {
            try
            {
                Commit();
                // Go to first non-skipped page
                if (_PageIndex + 1 < _PageCount)
                {
                    // Example: at index 0 with page 1 skipped, the index becomes 1, the recursive
                    // call raises it to 2, and GoToPage(2) runs.
                    if (_ObjectInspectors[++PageIndex].Skip)
                    {
                        GoToNextPage();
                        return;
                    }
                    GoToPage(PageIndex);
                }
                else if (Finished != null)
                {
                    // Reached by pressing Next on the last page, or when every remaining page is
                    // skipped.
                    Finished(true);
                }
            }
            catch (Exception ex)
            {
                QuickLogger.LogError($"Failure in \"GoToNextPageButtonClick\": {ex}");
            }
        }

        private void Commit()
        {
            try
            {
                if (CurrentControl != null)
                {
                    CurrentControl.Commit();
                }
            }
            catch (Exception ex)
            {
                QuickLogger.LogError($"Failure in \"Commit\": {ex}");
            }
        }

        private void GoToPage(int Page)
        {
            // The callback runs while CurrentControl is still the page being left.
            beforePageChange?.Invoke();
            // Detaching from the old page stops its changes from toggling the Next button after it
            // has been replaced.
            if (CurrentControl != null) CurrentControl.PropertyChanged -= CurrentControl_PropertyChanged;
            CurrentControl = _ObjectInspectors[Page];
            CurrentControl.PropertyChanged += CurrentControl_PropertyChanged;
            CurrentControl.Customize(_resMgr);
            // Raises PropertyChanged so the binding shows the newly selected page.
            NotifyChange(nameof(CurrentControl));
            UpdateHeader();
        }

        private void CurrentControl_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (CurrentControl == null) return;
            // Next stays enabled only while the page reports Ready, and it is rechecked on every
            // property change of the page.
            nextButton.IsEnabled = CurrentControl.Ready();
            UpdateCount();
        }

        private void UpdateHeader()
        {
            // if we're on the first page, hide the back button
            var visible = Visibility.Visible;
            // These strings are resource keys resolved through _resMgr. The back label is written
            // to headerText and the next label to footerText.
            var backButtonText = "LOC_UA_CANCEL";
            var nextButtonText = "LOC_UA_NEXT";
            if (PageIndex == 0)
            {
                visible = Visibility.Collapsed;
                nextButtonText = "LOC_UA_GET_STARTED";
            }

            // In a one-page wizard, index 0 is also the last index, so DONE overrides GET_STARTED.
            if (_PageIndex == _PageCount - 1)
            {
                nextButtonText = "LOC_UA_DONE";
            }

            // The shared size scope is on only while the back button is shown.
            Grid.SetIsSharedSizeScope(buttonPanel, visible == Visibility.Visible);

            backButton.Visibility = visible;

            headerText.Text = _resMgr.GetString(backButtonText);

            footerText.Text = _resMgr.GetString(nextButtonText);

            UpdateCount();

            if (CurrentControl != null)
            {
                var allow = CurrentControl.Ready();
                nextButton.IsEnabled = allow;
            }
        }

        private void UpdateCount()
        {
            // hide the object inspector count label if we're on the welcome page
            var visible = Visibility.Visible;
            if (_PageIndex == 0)
            {
                visible = Visibility.Collapsed;
            }
            // The counter counts only pages that are not welcome pages and not skipped. Example:
            // with pages [Welcome, A, B(skip), C] at index 3, both counts are 2.
            progressText.Visibility = visible;

            // update the x of y label..
            progressText.Text = string.Format(_resMgr.GetString("LOC_UA_OBJECT_STEP"),
                (from c in _ObjectInspectors.Take(PageIndex + 1) where !(c is ObjectInspectorControlWelcome) && !c.Skip select c).Count(),
                (from c in _ObjectInspectors where !(c is ObjectInspectorControlWelcome) && !c.Skip select c).Count());
        }

        private void btnBack_Click(object sender, RoutedEventArgs e)
        {
            GoToPreviousPage();
        }

        private void btnNext_Click(object sender, RoutedEventArgs e)
        {
            GoToNextPage();
        }

        #endregion
    }
}
