/*
 * Lets the user edit a FontModel's colour, style, family and size through a FontEditorViewModel,
 * copying values from the model into the view model on construction and back only when OK is
 * pressed. Cancel closes without copying, so the model keeps the values it had. The three style
 * checkboxes share one Grid cell and overlap, so their Z-order is recalculated on every check
 * change and mouse enter or leave. Typed font sizes are filtered to digits and the decimal
 * separator, and a size that is not in the list is added to the view model's Sizes.
 */
using BrewerUI.Localization;
using BrewerUI.Utils;
using MahApps.Metro.Controls;
using System;
using System.Globalization;
using System.Media;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using WinForms = System.Windows.Forms;

namespace BrewerUI
{
    /// <summary>
    /// Interaction logic for FontEditor.xaml
    /// </summary>
    public partial class FontEditor : MetroWindow
    {

        /// <summary>
        /// Built in the constructors, then read by UpdateButtons to fill the dialog buttons'
        /// captions.
        /// </summary>
        private ProxyFrameworkElement Cancel;
        private ProxyFrameworkElement OK;
        /// <summary>
        /// OKButton writes into this object. With the model-taking constructor it is the caller's
        /// own instance, so the caller sees the edits after OK.
        /// </summary>
        public FontModel ReturnModel;

        /// <summary>
        /// Starts from the defaults of a new FontModel.
        /// </summary>
        public FontEditor()
        {
            InitializeComponent();
            ReturnModel = new FontModel();
            // The DataContext is the FontEditorViewModel declared in the XAML, so this cast only
            // works after InitializeComponent has run.
            FontEditorViewModel MyContext = (FontEditorViewModel)DataContext;
            MyContext.Color = ReturnModel.Color;
            MyContext.Style = ReturnModel.Style;
            MyContext.Family = ReturnModel.Family;
            MyContext.Size = ReturnModel.Size;
            // Raised once after all four values are set, so bindings refresh together.
            MyContext.NotifyAllPropertiesHaveChanged();
            ProxyFrameworkElement.Builder(ref Cancel, "GlobalCancel", UpdateButtons, false);
            ProxyFrameworkElement.Builder(ref OK, "GlobalOk", UpdateButtons, true);
        }
        public FontEditor(FontModel Model)
        {
            InitializeComponent();
            ReturnModel = Model;
            FontEditorViewModel MyContext = (FontEditorViewModel)DataContext;
            MyContext.Color = Model.Color;
            MyContext.Style = Model.Style;
            MyContext.Family = Model.Family;
            MyContext.Size = Model.Size;
            MyContext.NotifyAllPropertiesHaveChanged();
            ProxyFrameworkElement.Builder(ref Cancel, "GlobalCancel", UpdateButtons, false);
            ProxyFrameworkElement.Builder(ref OK, "GlobalOk", UpdateButtons, true);
        }
        /// <summary>
        /// Used to set the localized strings of the font editor 
        /// </summary>
        public void UpdateButtons()
        {
            FontEditorCancel.Content = Cancel.Content;
            FontEditorOK.Content = OK.Content;
        }
        /// <summary>
        /// Nothing is copied here, so ReturnModel stays as it was loaded.
        /// </summary>
        private void CancelButton(object sender, RoutedEventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Saves the input
        /// </summary>
        private void OKButton(object sender, RoutedEventArgs e)
        {
            FontEditorViewModel MyContext = (FontEditorViewModel)DataContext;
            ReturnModel.Color = MyContext.Color;
            ReturnModel.Style = MyContext.Style;
            ReturnModel.Family = MyContext.Family;
            ReturnModel.Size = MyContext.Size;
            Close();
        }

        /// <summary>
        /// Brings the selected item to the front
        /// </summary>
        private void BringToFront(CheckBox Element)
        {
            BringTo(Element, 1);
        }
        /// <summary>
        /// Brings the selected item to the back 
        /// </summary>
        private void BringToBack(CheckBox Element)
        {
            BringTo(Element, 0);
        }
        /// <summary>
        /// Every checked box is reset to 1 and every unchecked box to 0, then Element gets 1 if
        /// checked or Index otherwise. For example, hovering an unchecked CBCenter while CBLeft is
        /// checked gives 1, 1 and 0. Boxes with equal values draw in child order, so the later
        /// CBCenter ends up on top.
        /// </summary>
        private void BringTo(CheckBox Element, int Index)
        {
            Panel.SetZIndex(CBLeft, CBLeft.IsChecked == true ? 1 : 0);
            Panel.SetZIndex(CBCenter, CBCenter.IsChecked == true ? 1 : 0);
            Panel.SetZIndex(CBRight, CBRight.IsChecked == true ? 1 : 0);
            Panel.SetZIndex(Element, Element.IsChecked == true ? 1 : Index);
        }
        private void CBLeftMouseEvent(object sender, MouseEventArgs e)
        {
            SetZIndexMouseEvent(CBLeft, e.RoutedEvent);
        }
        private void CBCenterMouseEvent(object sender, MouseEventArgs e)
        {
            SetZIndexMouseEvent(CBCenter, e.RoutedEvent);
        }
        private void CBRightMouseEvent(object sender, MouseEventArgs e)
        {
            SetZIndexMouseEvent(CBRight, e.RoutedEvent);
        }

        /// <summary>
        /// Displays a color dialog when the button is clicked
        /// </summary>
        private void FontColorClick(object sender, RoutedEventArgs e)
        {
            FontEditorViewModel MyContext = (FontEditorViewModel)DataContext;
            // The colour picker starts from ReturnModel.Color, not from a colour picked earlier in
            // this session.
            MyContext.Color = UIHelper.AskForColor(ReturnModel.Color, this);
        }
        /// <summary>
        /// Typed text that matches no item is parsed as an int, added to Sizes and selected. For
        /// example, typing 13 when only 12 and 14 are listed adds 13 to the list.
        /// </summary>
        private void ComboBox_LostFocus(object sender, RoutedEventArgs e)
        {
            ComboBox Font = sender as ComboBox;
            if(Font.SelectedItem != null)
            {
                return;
            }
            int NewValue;
            if (!int.TryParse(Font.Text, out NewValue))
            {
                return;
            }
            FontEditorViewModel MyContext = (FontEditorViewModel)DataContext;
            MyContext.Sizes.Add(NewValue);
            Font.SelectedItem = NewValue;
        }

        private void CBLeftCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(CBLeft);
        }

        private void CBCenterCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(CBCenter);
        }

        private void CBRightCheck(object sender, RoutedEventArgs e)
        {
            SetZIndexCheck(CBRight);
        }

        /// <summary>
        /// Both Checked and Unchecked route here, so Element's current state chooses between front
        /// and back.
        /// </summary>
        private void SetZIndexCheck(CheckBox Element)
        {
            if (Element.IsChecked == true)
            {
                BringToFront(Element);
            }
            else {
                BringToBack(Element);
            }
        }

        /// <summary>
        /// Keeps both proxies' visibility in step with the window's.
        /// </summary>
        private void WindowIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            OK.IsVisible = IsVisible;
            Cancel.IsVisible = IsVisible;
        }

        /// <summary>
        /// Mouse enter and mouse leave share this handler, and any other routed event does nothing.
        /// </summary>
        private void SetZIndexMouseEvent(CheckBox Element, RoutedEvent Event)
        {
            if (Event == UIElement.MouseEnterEvent)
            {
                BringToFront(Element);
            }
            if (Event == UIElement.MouseLeaveEvent)
            {
                BringToBack(Element);
            }
        }

        /// <summary>
        /// Setting Handled to true rejects input containing anything except digits and the current
        /// UI culture's decimal separator. Under a culture using ".", the characters of "12.5" pass
        /// and "a" is blocked.
        /// </summary>
        private void NumberValidationTextBox(object sender, TextCompositionEventArgs e)
        {
            string Seperator = System.Globalization.CultureInfo.CurrentUICulture.NumberFormat.NumberDecimalSeparator;
            Regex regex = new Regex("[^0-9"+ Seperator + "]+");
            e.Handled = regex.IsMatch(e.Text);
        }
    }
}
