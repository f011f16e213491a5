/*
 * A display-settings page for a profile. ProfileDisplayViewModel maps each checkbox, combo box and
 * layout option on the view to a named entry in SettingsModel, reading and writing through
 * GetProperty and SetProperty without keeping state of its own. ProfileDisplay makes that view
 * model its DataContext and filters the open-page text box so it only holds a positive whole
 * number. The six layout flags share one stored OpenLayout value, so setting any of them refreshes
 * every property.
 */
using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Text.RegularExpressions;
using BrewerUI.EditorPages;

namespace BrewerUI
{
    class ProfileDisplayViewModel : ViewModelBase
    {
        SettingsModel model_;

        public ProfileDisplayViewModel(SettingsModel model)
        {
            model_ = model;
        }

        /// <summary>
        /// The stored index is zero-based and the shown page number is one-based: a stored 0 shows
        /// as 1, and entering 3 stores 2.
        /// </summary>
        public int OpenWithpage
        {
            get { return model_.GetProperty("OpenPageIndex").asInt() + 1; }
            set { model_.SetProperty("OpenPageIndex", value-1); }
        }

        public bool FullScreen
        {
            get { return model_.GetProperty("OpenMode").asEnum<OpenMode>() == OpenMode.FullScreen; }
            // Unchecking full screen always stores Standard, so any other OpenMode value that
            // was stored is replaced.
            set { model_.SetProperty<OpenMode>("OpenMode", value ? OpenMode.FullScreen : OpenMode.Standard); }
        }

        public bool DocumentTitle 
        {
            get { return model_.GetProperty("DisplayDocTitle").asBool(); }
            set { model_.SetProperty("DisplayDocTitle", value); }
        }

        public bool ContentOnly
        {
            get { return model_.GetProperty("HideWindowUI").asBool(); }
            set { model_.SetProperty("HideWindowUI", value); }
        }

        public bool HideMenubar
        {
            get { return model_.GetProperty("HideMenubar").asBool(); }
            set { model_.SetProperty("HideMenubar", value); }
        }

        public bool HideToolbar
        {
            get { return model_.GetProperty("HideToolbar").asBool(); }
            set { model_.SetProperty("HideToolbar", value); }
        }

        public bool WindowCentered
        {
            get { return model_.GetProperty("CenterWindow").asBool(); }
            set { model_.SetProperty("CenterWindow", value); }
        }

        public bool AdaptContent
        {
            get { return model_.GetProperty("FitWindow").asBool(); }
            set { model_.SetProperty("FitWindow", value); }
        }

        public IEnumerable<string> GetPageSizeStrings
        {
            get { return EnumUtils.GetEnumerableOf<OpenSize>(); }
        }

        public IEnumerable<string> GetDocumentViewStrings
        {
            get { return EnumUtils.GetEnumerableOf<NonFullScreenPageMode>(); }
        }

        public IEnumerable<string> GetReadingDirectionStrings
        {
            get { return EnumUtils.GetEnumerableOf<ReadingDirection>(); }
        }

        /// <summary>
        /// The combo box index is cast directly to and from the enum, so item i in the matching
        /// string list must stand for the enum value whose integer is i. The same holds for the
        /// next two indexes.
        /// </summary>
        public int PageSizeIndex
        {
            get { return (int)model_.GetProperty("OpenSize").asEnum<OpenSize>(); }
            set { model_.SetProperty<OpenSize>("OpenSize", (OpenSize)value); }
        }
        public int DocumentViewIndex
        {
            get { return (int)model_.GetProperty("NonFullScreenPageMode").asEnum<NonFullScreenPageMode>(); }
            set { model_.SetProperty<NonFullScreenPageMode>("NonFullScreenPageMode", (NonFullScreenPageMode)value); }
        }
        public int ReadingDirectionIndex
        {
            get { return (int)model_.GetProperty("Direction").asEnum<ReadingDirection>(); }
            set { model_.SetProperty<ReadingDirection>("Direction", (ReadingDirection)value); }
        }
        /// <summary>
        /// Radio-button pattern: a false value is ignored, because a button is unchecked when
        /// another one is checked. A true value stores the layout, then
        /// NotifyAllPropertiesHaveChanged makes the other five flags read it again and clear
        /// themselves. The setter writes a raw integer while the getter compares against an
        /// OpenLayout member, so 0 here must equal SinglePage.
        /// </summary>
        public bool SinglePageChecked
        {
            get { return model_.GetProperty("OpenLayout").asEnum<OpenLayout>() == OpenLayout.SinglePage; }
            set 
            { 
                if (!value) return;
                model_.SetProperty("OpenLayout", 0);
                NotifyAllPropertiesHaveChanged();
            }
        }
        public bool SinglePageContChecked
        {
            get { return model_.GetProperty("OpenLayout").asEnum<OpenLayout>() == OpenLayout.OneColumn; }
            set
            {
                if (!value) return;
                model_.SetProperty("OpenLayout", 1);
                NotifyAllPropertiesHaveChanged();
            }
        }
        public bool DoublePageLeftChecked
        {
            get { return model_.GetProperty("OpenLayout").asEnum<OpenLayout>() == OpenLayout.TwoPageLeft; }
            set 
            { 
                if (!value) return;
                model_.SetProperty("OpenLayout", 4);
                NotifyAllPropertiesHaveChanged();
            }
        }
        public bool DoublePageRightChecked
        {
            get { return model_.GetProperty("OpenLayout").asEnum<OpenLayout>() == OpenLayout.TwoPageRight; }
            set 
            { 
                if (!value) return;
                model_.SetProperty("OpenLayout", 5);
                NotifyAllPropertiesHaveChanged();
            }
        }
        public bool DoublePageContLeftChecked
        {
            get { return model_.GetProperty("OpenLayout").asEnum<OpenLayout>() == OpenLayout.TwoColumnLeft; }
            set 
            { 
                if (!value) return;
                model_.SetProperty("OpenLayout", 2);
                NotifyAllPropertiesHaveChanged();
            }
        }
        public bool DoublePageContRightChecked
        {
            get { return model_.GetProperty("OpenLayout").asEnum<OpenLayout>() == OpenLayout.TwoColumnRight; }
            set 
            { 
                if (!value) return;
                model_.SetProperty("OpenLayout", 3);
                NotifyAllPropertiesHaveChanged();
            }
        }
    }
    /// <summary>
    /// Interaction logic for ProfileDisplay.xaml
    /// </summary>
    public partial class ProfileDisplay : UserControl
    {
        public ProfileDisplay(SettingsModel model)
        {
            // The DataContext is set before InitializeComponent, so controls built from the XAML
            // inherit it from the start.
            this.DataContext = new ProfileDisplayViewModel(model);
            InitializeComponent();
        }

        /// <summary>
        /// Accepts digit strings that start with 1 to 9: "12" matches, but "0", "05" and "" do not.
        /// </summary>
        Regex NaturalsGreaterThanZero = new Regex("^[1-9]+[0-9]*$");

        private void OpenPagePreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Tests the current text with the new input appended, and setting Handled to true
            // blocks the keystroke. In an empty box, typing "0" gives "0" and is rejected. With
            // "1" in the box, typing "0" gives "10" and is accepted.
            e.Handled = !NaturalsGreaterThanZero.IsMatch((textBox.Text + e.Text));
        }
        
        private void OpenPageLostFocus(object sender, RoutedEventArgs e)
        {
            TextBox textBox = sender as TextBox;
            // Typing is filtered above, but deleting text can still leave the box empty. On
            // leaving the box, any text that does not match is reset to page 1.
            if (!NaturalsGreaterThanZero.IsMatch((textBox.Text)))
            {
                textBox.Text = "1";
            }
        }
    }


}
