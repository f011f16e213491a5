/*
 * Edits form-field options in a WPF dialog: checkbox style, text height mode, text width and
 * character limits, and border and back colors for text fields, checkboxes and dropdowns. The
 * constructor makes the window its own binding source, loads localized texts and images from the
 * ResourceManager, then copies the SettingsReader values into the controls and into private
 * fields. Event handlers change only those fields and the six brush properties, which are exposed
 * for binding through PropertyChanged. The fields are written back into the SettingsReader only
 * when OK is clicked, and colors are stored there with red and blue swapped relative to the
 * 0xRRGGBB values used inside the dialog.
 */
namespace AddinRibbon.Dialogs
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Resources;
    using System.Runtime.CompilerServices;
    using System.Text.RegularExpressions;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;
    using System.Windows.Media;
    using AddinRibbon.BrewerSettings;
    using AddinRibbon.Native;
    using AddinRibbon.Utils;
    using App.Strings;

    public partial class FormsDialog : Window, INotifyPropertyChanged
    {
        #region Private fields

        /// <summary>
        /// Working copies of the settings. Handlers edit these fields, and
        /// UpdateSettingsFromMembers copies them back to _brewerSettings, so nothing reaches the
        /// SettingsReader before OK is clicked.
        /// </summary>
        private CheckBoxStyle _checkBoxStyle;
        /// <summary>
        /// Matches a string made only of one or more ASCII digits. OnlyDigits negates the match, so
        /// a digit-only input gives false.
        /// </summary>
        private readonly Regex _regex = new Regex("^[0-9]+$"); // regex that matches allowed text value
        private bool _formfieldUseAutoTextHeight;
        private bool _formfieldUseDefaultTextWidth;
        private bool _formfieldUseDefaultTextMaxChars;
        private bool _formfieldUseInternalCharCount;
        private bool _formfieldUseInternalCharCountMaxChars;
        /// <summary>
        /// Last count that parsed from internalCharCountBox. Text that does not parse leaves the
        /// earlier value here.
        /// </summary>
        private int _formfieldInternalCharCount;
        private bool _formfieldUseTextfieldBorder;
        private bool _formfieldUseTextfieldBackColor;
        private bool _formfieldUseCheckboxBorder;
        private bool _formfieldUseCheckboxBackColor;
        private bool _formfieldUseDropdownBorder;
        private bool _formfieldUseDropdownBackColor;
        /// <summary>
        /// The six defaults are in the dialog's 0xRRGGBB order and are passed to the Set*Color
        /// methods without a swap. They replace a color when its "use" flag is off at load or is
        /// unchecked later.
        /// </summary>
        private readonly int _defaultFormfieldTextfieldBorderColor = 0xffffff;
        private readonly int _defaultFormfieldTextfieldBackColor = 0xc0c0c0;
        private readonly int _defaultFormfieldCheckboxBorderColor = 0x000000;
        private readonly int _defaultFormfieldCheckboxBackColor = 0xc0c0c0;
        private readonly int _defaultFormfieldDropdownBorderColor = 0xffffff;
        private readonly int _defaultFormfieldDropdownBackColor = 0xc0c0c0;
        /// <summary>
        /// Brushes behind the six public color properties. They are replaced, not mutated, whenever
        /// a color changes.
        /// </summary>
        private SolidColorBrush _textfieldBorder;
        private SolidColorBrush _textfieldBackColor;
        private SolidColorBrush _checkboxBorder;
        private SolidColorBrush _checkboxBackColor;
        private SolidColorBrush _dropdownBorder;
        private SolidColorBrush _dropdownBackColor;
        private ResourceManager _manager;
        private SettingsReader _brewerSettings;

        #endregion

        #region Property methods

        /// <summary>
        /// The six color properties have plain setters that raise no PropertyChanged. Assign them
        /// through the matching Set*Color method so bound controls refresh.
        /// </summary>
        public SolidColorBrush TextfieldBorderColor
        {
            get => _textfieldBorder;
            set => _textfieldBorder = value;
        }

        public SolidColorBrush TextfieldBackColor
        {
            get => _textfieldBackColor;
            set => _textfieldBackColor = value;
        }

        public SolidColorBrush CheckboxBorderColor
        {
            get => _checkboxBorder;
            set => _checkboxBorder = value;
        }

        public SolidColorBrush CheckboxBackColor
        {
            get => _checkboxBackColor;
            set => _checkboxBackColor = value;
        }

        public SolidColorBrush DropdownBorderColor
        {
            get => _dropdownBorder;
            set => _dropdownBorder = value;
        }

        public SolidColorBrush DropdownBackColor
        {
            get => _dropdownBackColor;
            set => _dropdownBackColor = value;
        }

        #endregion

        #region Constructor

        /// <summary>
        /// DataContext is set to the dialog before InitializeComponent so that bindings declared in
        /// XAML resolve against this instance. LoadResources runs before ReadSettings, so the
        /// controls already hold their texts when their check states are set.
        /// </summary>
        public FormsDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            this._manager = Manager;
            this._brewerSettings = BrewerSettings;
            this.DataContext = this;
            this.InitializeComponent();
            this.LoadResources();
            this.ReadSettings();
        }

        #endregion

        #region Read settings from disk

        /// <summary>
        /// Sets the radio buttons, check boxes and the count box from the stored settings, then
        /// copies the same settings into the fields. Setting IsChecked can raise checked events
        /// whose handlers write to the fields. SetMembers runs afterwards, so the fields end up
        /// equal to the stored values in any case.
        /// </summary>
        private void ReadSettings()
        {
            // check check box style
            switch (this._brewerSettings.CheckBoxStyle)
            {
                case CheckBoxStyle.Check:
                // Any style other than Cross, including unexpected enum values, shows as the check
                // style.
                default:
                    checkStyleRadio.IsChecked = true;
                    break;
                case CheckBoxStyle.Cross:
                    crossStyleRadio.IsChecked = true;
                    break;
            }

            // check check box text height style
            if (this._brewerSettings.FormfieldUseAutoTextHeight)
            {
                autoHeightRadio.IsChecked = true;
            }
            else
            {
                fixedHeightRadio.IsChecked = true;
            }

            // check control text width style
            if (this._brewerSettings.FormfieldUseDefaultTextWidth)
            {
                defaultWidthRadio.IsChecked = true;
                // The max-chars box is shown inverted: it is checked when the "use max chars" flag
                // is false. The flag it reflects depends on the width mode. Default width reads
                // FormfieldUseDefaultTextMaxChars, and custom width reads
                // FormfieldUseInternalCharCountMaxChars.
                maxCharsCheck.IsChecked = !this._brewerSettings.FormfieldUseDefaultTextMaxChars;
            }
            else
            {
                customWidthRadio.IsChecked = true;
                maxCharsCheck.IsChecked = !this._brewerSettings.FormfieldUseInternalCharCountMaxChars;
            }

            internalCharCountBox.Text = this._brewerSettings.FormfieldInternalCharCount.ToString();

            // check for content controls (textfield) border
            textfieldBorderCheck.IsChecked = this._brewerSettings.FormfieldUseTextfieldBorder;

            // check for standard control (textfield) colors
            textfieldBackCheck.IsChecked = this._brewerSettings.FormfieldUseTextfieldBackColor;

            // check for content controls (checkbox) border
            checkboxBorderCheck.IsChecked = this._brewerSettings.FormfieldUseCheckboxBorder;

            // check for standard control (checkbox) colors
            checkboxBackCheck.IsChecked = this._brewerSettings.FormfieldUseCheckboxBackColor;

            // check for content controls (dropdown) border
            dropdownBorderCheck.IsChecked = this._brewerSettings.FormfieldUseDropdownBorder;

            // check for standard control (dropdown) colors
            dropdownBackCheck.IsChecked = this._brewerSettings.FormfieldUseDropdownBackColor;

            // The broadcast with a null property name comes last, after all brushes have been
            // built. Bindings then re-read every property once.
            SetMembers();
            NotifyAllPropertiesHaveChanged();
        }

        /// <summary>
        /// Copies each setting into its field and builds the six brushes. A stored color is used
        /// only when its "use" flag is on, after SwapRedAndBlue turns it into 0xRRGGBB. Otherwise
        /// the built-in default is shown. For example, a stored back color of 0x0000FF with the
        /// flag on becomes 0xFF0000 and paints red.
        /// </summary>
        private void SetMembers()
        {
            this._checkBoxStyle = _brewerSettings.CheckBoxStyle;
            this._formfieldUseAutoTextHeight = this._brewerSettings.FormfieldUseAutoTextHeight;
            this._formfieldUseDefaultTextWidth = this._brewerSettings.FormfieldUseDefaultTextWidth;
            this._formfieldUseDefaultTextMaxChars = this._brewerSettings.FormfieldUseDefaultTextMaxChars;
            this._formfieldUseInternalCharCount = this._brewerSettings.FormfieldUseInternalCharCount;
            this._formfieldInternalCharCount = this._brewerSettings.FormfieldInternalCharCount;
            this._formfieldUseInternalCharCountMaxChars = this._brewerSettings.FormfieldUseInternalCharCountMaxChars;
            this._formfieldUseTextfieldBorder = this._brewerSettings.FormfieldUseTextfieldBorder;
            SetTextfieldBorderColor(this._formfieldUseTextfieldBorder
                ? SwapRedAndBlue(this._brewerSettings.FormfieldTextfieldBorderColor)
                : this._defaultFormfieldTextfieldBorderColor);
            this._formfieldUseTextfieldBackColor = _brewerSettings.FormfieldUseTextfieldBackColor;
            SetTextfieldBackColor(this._formfieldUseTextfieldBackColor ? 
                SwapRedAndBlue(this._brewerSettings.FormfieldTextfieldBackColor) :
                this._defaultFormfieldTextfieldBackColor);
            this._formfieldUseCheckboxBorder = _brewerSettings.FormfieldUseCheckboxBorder;
            SetCheckboxBorderColor(this._formfieldUseCheckboxBorder ? 
                SwapRedAndBlue(this._brewerSettings.FormfieldCheckboxBorderColor) :
                this._defaultFormfieldCheckboxBorderColor);
            this._formfieldUseCheckboxBackColor = _brewerSettings.FormfieldUseCheckboxBackColor;
            SetCheckboxBackColor(this._formfieldUseCheckboxBackColor ? 
                SwapRedAndBlue(this._brewerSettings.FormfieldCheckboxBackColor) :
                this._defaultFormfieldCheckboxBackColor);
            this._formfieldUseDropdownBorder = _brewerSettings.FormfieldUseDropdownBorder;
            SetDropdownBorderColor(this._formfieldUseDropdownBorder ? 
                SwapRedAndBlue(this._brewerSettings.FormfieldDropdownBorderColor) :
                this._defaultFormfieldDropdownBorderColor);
            this._formfieldUseDropdownBackColor = _brewerSettings.FormfieldUseDropdownBackColor;
            SetDropdownBackColor(this._formfieldUseDropdownBackColor ? 
                SwapRedAndBlue(this._brewerSettings.FormfieldDropdownBackColor) :
                this._defaultFormfieldDropdownBackColor);
        }

        /// <summary>
        /// Writes every field back into the SettingsReader. Colors are written whatever their "use"
        /// flag says, converted from brush to 0xRRGGBB and then swapped. When a flag is off, the
        /// brush normally holds the default set at load or on uncheck, unless a color was picked
        /// later.
        /// </summary>
        private void UpdateSettingsFromMembers()
        {
            this._brewerSettings.CheckBoxStyle = _checkBoxStyle;
            this._brewerSettings.FormfieldUseAutoTextHeight = _formfieldUseAutoTextHeight;
            this._brewerSettings.FormfieldUseDefaultTextWidth = this._formfieldUseDefaultTextWidth;
            this._brewerSettings.FormfieldUseDefaultTextMaxChars = this._formfieldUseDefaultTextMaxChars;
            this._brewerSettings.FormfieldUseInternalCharCount = this._formfieldUseInternalCharCount;
            this._brewerSettings.FormfieldInternalCharCount = this._formfieldInternalCharCount;
            this._brewerSettings.FormfieldUseInternalCharCountMaxChars = this._formfieldUseInternalCharCountMaxChars;
            this._brewerSettings.FormfieldUseTextfieldBorder = this._formfieldUseTextfieldBorder;
            // Example: a red brush gives 0xFF0000 from ConvertBrushToInt, and SwapRedAndBlue
            // stores 0x0000FF.
            this._brewerSettings.FormfieldTextfieldBorderColor = SwapRedAndBlue(ConvertBrushToInt(TextfieldBorderColor));
            this._brewerSettings.FormfieldUseTextfieldBackColor = this._formfieldUseTextfieldBackColor;
            this._brewerSettings.FormfieldTextfieldBackColor = SwapRedAndBlue(ConvertBrushToInt(TextfieldBackColor));
            this._brewerSettings.FormfieldUseCheckboxBorder = this._formfieldUseCheckboxBorder;
            this._brewerSettings.FormfieldCheckboxBorderColor = SwapRedAndBlue(ConvertBrushToInt(CheckboxBorderColor));
            this._brewerSettings.FormfieldUseCheckboxBackColor = this._formfieldUseCheckboxBackColor;
            this._brewerSettings.FormfieldCheckboxBackColor = SwapRedAndBlue(ConvertBrushToInt(CheckboxBackColor));
            this._brewerSettings.FormfieldUseDropdownBackColor = this._formfieldUseDropdownBackColor;
            this._brewerSettings.FormfieldDropdownBackColor = SwapRedAndBlue(ConvertBrushToInt(DropdownBackColor));
            this._brewerSettings.FormfieldUseDropdownBorder = this._formfieldUseDropdownBorder;
            this._brewerSettings.FormfieldDropdownBorderColor = SwapRedAndBlue(ConvertBrushToInt(DropdownBorderColor));
        }

        #endregion

        #region Load resources

        /// <summary>
        /// SourceInitialized is raised once the native window handle exists. The icon is removed at
        /// that point through IconHelper.
        /// </summary>
        private void Window_SourceInitialized(object sender, EventArgs e) =>
            IconHelper.RemoveIcon(this);

        /// <summary>
        /// Fills headers, labels, tooltips and both style images from the ResourceManager. Images
        /// are fetched as System.Drawing.Bitmap objects and converted for WPF by BitmapConverter.
        /// The three footer texts use keys that come from StringTable methods rather than literal
        /// key names.
        /// </summary>
        public void LoadResources()
        {
            tabCheckStyle.Header = this._manager.GetString("MenuActionFormfields");
            crossStyleImage.Source = BitmapConverter.ToBitmapImage((System.Drawing.Bitmap)this._manager.GetObject("prop_textfield_border"));
            checkStyleImage.Source = BitmapConverter.ToBitmapImage((System.Drawing.Bitmap)this._manager.GetObject("prop_textfield_back"));
            this.Title = this._manager.GetString("MenuActionDialogFormfields");
            styleLabel.Content = this._manager.GetString("MenuActionLabelUseVisualBasis");
            checkStyleText.Text = this._manager.GetString("MenuActionFormfieldsStyleCheck");
            crossStyleText.Text = this._manager.GetString("MenuActionFormfieldsStyleCross");
            footerHeaderText.Text = this._manager.GetString(StringTable.Text135());
            footerNoteText.Text = this._manager.GetString(StringTable.Text133());
            footerText.Text = this._manager.GetString(StringTable.Text134());
            tabTextHeight.Header = this._manager.GetString("MenuActionPositionWidth");
            autoHeightText.Text = this._manager.GetString("MenuActionFormfieldsPositionAndWidth");
            autoHeightHint.ToolTip = this._manager.GetString("MenuActionFormfieldsPositionApproxTooltip");
            fixedHeightRadio.Content = this._manager.GetString("MenuActionFormfieldsPositionExact");
            autoHeightRadio.Content = this._manager.GetString("MenuActionFormfieldsPositionApprox");
            defaultWidthText.Text = this._manager.GetString("MenuActionFormfieldsTextContentWidth");
            defaultWidthHint.ToolTip = this._manager.GetString("MenuActionFormfieldsTextContentDefault");
            defaultWidthDescription.Text = this._manager.GetString("MenuActionFormfieldsTextContentDefaultUse");
            customWidthText.Text = this._manager.GetString("MenuActionFormfieldsTextContentCustomUse");
            maxCharsText.Text = this._manager.GetString("MenuActionFormfieldsTextContentMaxUse");
            charCountLabel.Text = this._manager.GetString("MenuActionFormfieldsTextContentCustomInputMaxInfo");
            tabTextWidth.Header = this._manager.GetString("MenuActionLabelColors");
            tabColors.Header = this._manager.GetString("MenuActionFormfieldOptionsContentcontrols");
            textfieldHeader.Text = this._manager.GetString("MenuActionFormfieldContentcontrolHint");
            textfieldBorderCheck.Content = this._manager.GetString("MenuActionFormfieldsTextContentColorBorder");
            textfieldBackCheck.Content = this._manager.GetString("MenuActionFormfieldsTextContentColorBack");
            textfieldBackText.Text = this._manager.GetString("MenuActionFormfieldsCheckboxContentHint");
            checkboxBorderCheck.Content = this._manager.GetString("MenuActionFormfieldsTextContentColorBorder");
            checkboxBackCheck.Content = this._manager.GetString("MenuActionFormfieldsTextContentColorBack");
            checkboxHeader.Text = this._manager.GetString("MenuActionFormfieldsDropdownContentHint");
            dropdownBorderCheck.Content = this._manager.GetString("MenuActionFormfieldsTextContentColorBorder");
            dropdownBackCheck.Content = this._manager.GetString("MenuActionFormfieldsTextContentColorBack");
            textfieldBorderText.Text = this._manager.GetString("MenuActionFormfieldsTextContentHint");
            checkboxSample.Content = this._manager.GetString("MenuActionFormfieldsTextContentHint");
            dropdownSampleText.Text = this._manager.GetString("MenuActionFormfieldsTextContentHint");
        }

        #endregion

        #region Item signal methods

        /// <summary>
        /// Only this path copies the fields into the SettingsReader. Closing the window any other
        /// way leaves the settings as they were.
        /// </summary>
        private void btn_ok_Click(object sender, RoutedEventArgs e)
        {
            UpdateSettingsFromMembers();
            this.Close();
        }

        private void rdb_formfieldStyleCheck_checked(object sender, RoutedEventArgs e) =>
            this._checkBoxStyle = CheckBoxStyle.Check;

        private void rdb_formfieldStyleCross_checked(object sender, RoutedEventArgs e) =>
            this._checkBoxStyle = CheckBoxStyle.Cross;

        /// <summary>
        /// The exact-height and approximate-height radios both write the single boolean
        /// _formfieldUseAutoTextHeight.
        /// </summary>
        private void rdb_UseHeightApproximate(object sender, RoutedEventArgs e) =>
            this._formfieldUseAutoTextHeight = true;

        private void rdb_UseHeightExact(object sender, RoutedEventArgs e) =>
            this._formfieldUseAutoTextHeight = false;

        /// <summary>
        /// The width radios keep _formfieldUseDefaultTextWidth and _formfieldUseInternalCharCount
        /// opposite to each other.
        /// </summary>
        private void rdb_UseDefault(object sender, RoutedEventArgs e)
        {
            this._formfieldUseDefaultTextWidth = true;
            this._formfieldUseInternalCharCount = false;
        }

        private void rdb_UseCustomCharCount(object sender, RoutedEventArgs e)
        {
            this._formfieldUseDefaultTextWidth = false;
            this._formfieldUseInternalCharCount = true;
        }

        /// <summary>
        /// Checking the box turns both max-chars flags off, and unchecking turns both on. This
        /// matches the inverted display set up in ReadSettings. Both flags always change together,
        /// whichever width mode is active.
        /// </summary>
        private void cb_UseCharCountMaxChars(object sender, RoutedEventArgs e) 
        {
            if (maxCharsCheck.IsChecked.GetValueOrDefault())
            {
                this._formfieldUseDefaultTextMaxChars = false;
                this._formfieldUseInternalCharCountMaxChars = false;
            }
            else
            {
                this._formfieldUseDefaultTextMaxChars = true;
                this._formfieldUseInternalCharCountMaxChars = true;
            }
        } 

        /// <summary>
        /// Unchecking resets the preview brush to the default at once. Checking only sets the flag
        /// and keeps the current brush, so a stored color replaced by the default is not restored.
        /// The five handlers below follow the same pattern for the other colors.
        /// </summary>
        private void btn_UseFormfieldTextfieldBorder(object sender, RoutedEventArgs e)
        {
            if ((bool)textfieldBorderCheck.IsChecked)
            {
                this._formfieldUseTextfieldBorder = true;
            }
            else
            {
                this._formfieldUseTextfieldBorder = false;
                SetTextfieldBorderColor(this._defaultFormfieldTextfieldBorderColor);
            }
        }

        private void btn_UseFormfieldTextfieldBackColor(object sender, RoutedEventArgs e) 
        {
            if ((bool)textfieldBackCheck.IsChecked)
            {
                this._formfieldUseTextfieldBackColor = true;
            }
            else
            {
                this._formfieldUseTextfieldBackColor = false;
                SetTextfieldBackColor(this._defaultFormfieldTextfieldBackColor);
            }
        }

        private void btn_UseFormfieldCheckboxBorder(object sender, RoutedEventArgs e)
        {
            if ((bool)checkboxBorderCheck.IsChecked)
            {
                this._formfieldUseCheckboxBorder = true;
            }
            else
            {
                this._formfieldUseCheckboxBorder = false;
                SetCheckboxBorderColor(this._defaultFormfieldCheckboxBorderColor);
            }
        }

        private void btn_UseFormfieldCheckboxBackColor(object sender, RoutedEventArgs e)
        {
            if ((bool)checkboxBackCheck.IsChecked)
            {
                this._formfieldUseCheckboxBackColor = true;
            }
            else
            {
                this._formfieldUseCheckboxBackColor = false;
                SetCheckboxBackColor(this._defaultFormfieldCheckboxBackColor);
            }
        }

        private void btn_UseFormfieldDropdownBorder(object sender, RoutedEventArgs e)
        {
            if ((bool)dropdownBorderCheck.IsChecked)
            {
                this._formfieldUseDropdownBorder = true;
            }
            else
            {
                this._formfieldUseDropdownBorder = false;
                SetDropdownBorderColor(this._defaultFormfieldDropdownBorderColor);
            }
        }

        private void btn_UseFormfieldDropdownBackColor(object sender, RoutedEventArgs e)
        { 
            if ((bool)dropdownBackCheck.IsChecked)
            {
                this._formfieldUseDropdownBackColor = true;
            }
            else
            {
                this._formfieldUseDropdownBackColor = false;
                SetDropdownBackColor(this._defaultFormfieldDropdownBackColor);
            }
        }

        /// <summary>
        /// One handler serves all six color buttons and picks the target by the clicked button's
        /// Name. A canceled dialog or an unmatched name changes nothing. The picked color is
        /// applied whether or not that color's "use" box is checked.
        /// </summary>
        private void btn_SelectColor_Click(object sender, RoutedEventArgs e)
        {
            var senderButton = (sender as Button).Name;
            var myColorPicker = new System.Windows.Forms.ColorDialog();
            if (myColorPicker.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Builds 0xRRGGBB from the chosen color, dropping alpha. For example, R=0x12,
                // G=0x34 and B=0x56 give "123456", which parses to 0x123456.
                var newColor = (int)Int32.Parse($"{myColorPicker.Color.R:X2}{myColorPicker.Color.G:X2}{myColorPicker.Color.B:X2}",
                    System.Globalization.NumberStyles.HexNumber);

                switch (senderButton)
                {
                    case nameof(textfieldBorderButton):
                        SetTextfieldBorderColor(newColor);
                        break;
                    case nameof(textfieldBackButton):
                        SetTextfieldBackColor(newColor);
                        break;
                    case nameof(checkboxBorderButton):
                        SetCheckboxBorderColor(newColor);
                        break;
                    case nameof(checkboxBackButton):
                        SetCheckboxBackColor(newColor);
                        break;
                    case nameof(dropdownBorderButton):
                        SetDropdownBorderColor(newColor);
                        break;
                    case nameof(dropdownBackButton):
                        SetDropdownBackColor(newColor);
                        break;
                }
            }
        }

        /// <summary>
        /// Passes a fixed web address to Process.Start, which opens it outside the dialog.
        /// </summary>
        private void ContentControlsGoMSDN(object sender, RoutedEventArgs e) =>
            Process.Start("https://support.office.com/de-de/article/inhaltssteuerelemente-f%C3%BCr-das-word-formular-46f902a9-c04b-4b48-9d28-796c409c6a12#ID0EARBACA=Februar_2020");

        /// <summary>
        /// Returns true when the text is not made only of digits. The input handler uses that
        /// result to reject the typed text.
        /// </summary>
        private bool OnlyDigits(string value) => 
            !this._regex.IsMatch(value);

        /// <summary>
        /// Setting Handled on a text-composition event stops the typed text from entering the box,
        /// so only digit characters are accepted here.
        /// </summary>
        private void NumbersOnlyInput(object sender, TextCompositionEventArgs e) =>
            e.Handled = OnlyDigits(e.Text);

        /// <summary>
        /// Text that is empty, not numeric or too large for Int32 fails TryParse and leaves the
        /// previous count in place.
        /// </summary>
        private void CustomCharCountChanged(object sender, TextChangedEventArgs e)
        {
            if (Int32.TryParse(internalCharCountBox.Text, out var charCount))
            {
                this._formfieldInternalCharCount = charCount;
            }
        }

        #endregion

        #region Property changed methods

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no name is passed. The
        /// Set*Color methods pass names explicitly with nameof.
        /// </summary>
        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null) =>
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));

        /// <summary>
        /// A null property name in PropertyChangedEventArgs tells WPF that every property changed,
        /// so all bindings refresh.
        /// </summary>
        public void NotifyAllPropertiesHaveChanged() =>
            this.PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(null));
        #endregion

        #region Conversion methods

        /// <summary>
        /// Formats the brush's R, G and B as two hex digits each and parses them back, so the
        /// result is 0xRRGGBB with no alpha. Example: R=0xC0, G=0x80, B=0x00 gives 0xC08000.
        /// </summary>
        private int ConvertBrushToInt(SolidColorBrush brush) =>
            int.Parse($"{brush.Color.R:X2}{brush.Color.G:X2}{brush.Color.B:X2}",
                NumberStyles.HexNumber);

        /// <summary>
        /// System.Drawing.Color.FromArgb(int) reads bits 16–23 as red, 8–15 as green and 0–7 as
        /// blue. The alpha byte is dropped by Color.FromRgb. For example, 0xC0C0C0 gives
        /// R=G=B=0xC0.
        /// </summary>
        private SolidColorBrush ConvertIntToBrush(int newColorInt)
        {
            var newColor = System.Drawing.Color.FromArgb(newColorInt);
            return new SolidColorBrush(Color.FromRgb(newColor.R, newColor.G, newColor.B));
        }

        private void SetTextfieldBorderColor(int newColorInt)
        {
            // Negative values are ignored and leave the current brush and bindings unchanged. The
            // same guard appears in all six setters.
            if (newColorInt >= 0)
            {
                TextfieldBorderColor = ConvertIntToBrush(newColorInt);
                OnPropertyChanged(nameof(TextfieldBorderColor));
            }
        }

        private void SetTextfieldBackColor(int newColorInt)
        {
            if (newColorInt >= 0)
            {
                TextfieldBackColor = ConvertIntToBrush(newColorInt);
                OnPropertyChanged(nameof(TextfieldBackColor));
            }
        }

        private void SetCheckboxBorderColor(int newColorInt)
        {
            if (newColorInt >= 0)
            {
                CheckboxBorderColor = ConvertIntToBrush(newColorInt);
                OnPropertyChanged(nameof(CheckboxBorderColor));
            }
        }

        private void SetCheckboxBackColor(int newColorInt)
        {
            if (newColorInt >= 0)
            {
                CheckboxBackColor = ConvertIntToBrush(newColorInt);
                OnPropertyChanged(nameof(CheckboxBackColor));
            }
        }

        private void SetDropdownBorderColor(int newColorInt)
        {
            if (newColorInt >= 0)
            {
                DropdownBorderColor = ConvertIntToBrush(newColorInt);
                OnPropertyChanged(nameof(DropdownBorderColor));
            }
        }

        private void SetDropdownBackColor(int newColorInt)
        {
            if (newColorInt >= 0)
            {
                DropdownBackColor = ConvertIntToBrush(newColorInt);
                OnPropertyChanged(nameof(DropdownBackColor));
            }
        }

        /// <summary>
        /// Rebuilds the value from its three low bytes in reverse order and drops the top byte,
        /// exchanging the first and third color bytes. On a little-endian machine, 0x112233 yields
        /// bytes 33 22 11 00 and becomes 0x332211. The result is never negative, because at most 24
        /// bits are set.
        /// </summary>
        private int SwapRedAndBlue(int input)
        {
            var outputBytes = BitConverter.GetBytes(input);
            return (outputBytes[0] << 16) + (outputBytes[1] << 8) + outputBytes[2];
        }

        #endregion
    }
}
