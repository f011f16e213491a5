/*
 * Backs a WPF dialog that edits form-field options held in a shared SettingsReader: check-box
 * glyph style, text height, text width and character limits, and border and background colours for
 * text fields, check boxes and dropdowns. On construction the settings are copied into private
 * fields and reflected onto the named controls. The control event handlers then change only those
 * fields. The OK handler copies the fields back into the same SettingsReader instance. Colours are
 * kept in the fields as 0xRRGGBB ints that mirror bindable SolidColorBrush properties, and they
 * pass through swapRGBandBGR on the way in and out, because the settings hold them with the byte
 * order reversed.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Resources;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using AddinRibbon.Utils;
using AddinRibbon.BrewerSettings;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Windows.Forms;
using ColorDialog = System.Windows.Forms.ColorDialog;
using MessageBox = System.Windows.Forms.MessageBox;
using System.Runtime.Versioning;

namespace AddinRibbon.Dialogs
{
    /// <summary>
    ///     Interaction logic for FormsDialog.xaml
    /// </summary>
    public partial class FormsDialog : INotifyPropertyChanged
    {
        /// <summary>
        /// Working copy of the settings. The handlers edit these fields, and only
        /// SaveStatusToSettingsCache writes them back, so edits stay local to the dialog until OK.
        /// </summary>
        private CheckBoxStyle CheckBoxStyle;
        private bool FormfieldUseAutoTextHeight;
        private bool FormfieldUseDefaultTextWidth;
        private bool FormfieldUseDefaultTextMaxChars;
        private bool FormfieldUseInternalCharCount;
        private bool FormfieldUseInternalCharCountMaxChars;
        /// <summary>
        /// Numeric limit typed into the character-count box. It changes only when the box text
        /// parses as an int.
        /// </summary>
        private int FormfieldInternalCharCount;
        private bool FormfieldUseTextfieldBorder;
        private bool FormfieldUseTextfieldBackColor;
        private bool FormfieldUseCheckboxBorderColor;
        /// <summary>
        /// Unlike the other defaults, this has no initializer, so it keeps the int default of 0.
        /// The colour setter accepts 0 and shows it as black.
        /// </summary>
        private int defaultCheckboxBorderColor;
        private bool FormfieldUseCheckboxBackColor;
        private bool FormfieldUseDropdownBorderColor;
        private bool FormfieldUseDropdownBackColor;

        /// <summary>
        /// Source of every localized label and image used by LoadResources.
        /// </summary>
        private ResourceManager Manager;
        /// <summary>
        /// Shared settings object: UpdateStatusFromSettings reads from it, and
        /// SaveStatusToSettingsCache writes into the same instance.
        /// </summary>
        private SettingsReader BrewerSettings;

        /// <summary>
        /// Int view of TextfieldBorderColor in 0xRRGGBB form; the other five colour properties
        /// below work the same way.
        /// </summary>
        private int FormfieldTextfieldBorderColor
        {
            // Formats each channel as two hex digits and parses the result back as hex. R=0x12,
            // G=0x34, B=0x56 gives "123456", which is 0x123456. This reads the brush, so it needs
            // UpdateStatusFromSettings to have assigned one first.
            get { return int.Parse($"{TextfieldBorderColor.Color.R:X2}{TextfieldBorderColor.Color.G:X2}{TextfieldBorderColor.Color.B:X2}", NumberStyles.HexNumber); }
            set
            {
                // Negative values are ignored and the brush keeps its previous colour.
                if(value >= 0)
                {
                    // FromArgb reads the int as 0xAARRGGBB. Only R, G and B are copied into the
                    // WPF colour, so an alpha of 0 for values up to 0xFFFFFF does not matter.
                    var swatch = System.Drawing.Color.FromArgb(value);
                    TextfieldBorderColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(swatch.R, swatch.G, swatch.B));
                    // The name is passed explicitly because CallerMemberName would supply this
                    // private int property's name, while bindings listen for the brush property.
                    OnPropertyChanged(nameof(TextfieldBorderColor));
                }
            }
        }

        private int FormfieldTextfieldBackColor
        {
            get { return int.Parse($"{TextfieldBackColor.Color.R:X2}{TextfieldBackColor.Color.G:X2}{TextfieldBackColor.Color.B:X2}", NumberStyles.HexNumber); }
            set
            {
                if(value >= 0)
                {
                    var swatch = System.Drawing.Color.FromArgb(value);
                    TextfieldBackColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(swatch.R, swatch.G, swatch.B));
                    OnPropertyChanged(nameof(TextfieldBackColor));
                }
            }
        }

        private int FormfieldCheckboxBorderColor
        {
            get { return int.Parse($"{CheckboxBorderColor.Color.R:X2}{CheckboxBorderColor.Color.G:X2}{CheckboxBorderColor.Color.B:X2}", NumberStyles.HexNumber); }
            set
            {
                if (value >= 0)
                {
                    var swatch = System.Drawing.Color.FromArgb(value);
                    CheckboxBorderColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(swatch.R, swatch.G, swatch.B));
                    OnPropertyChanged(nameof(CheckboxBorderColor));
                }
            }
        }

        private int FormfieldCheckboxBackColor
        {
            get { return int.Parse($"{CheckboxBackColor.Color.R:X2}{CheckboxBackColor.Color.G:X2}{CheckboxBackColor.Color.B:X2}", NumberStyles.HexNumber); }
            set
            {
                if (value >= 0)
                {
                    var swatch = System.Drawing.Color.FromArgb(value);
                    CheckboxBackColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(swatch.R, swatch.G, swatch.B));
                    OnPropertyChanged(nameof(CheckboxBackColor));
                }
            }
        }

        private int FormfieldDropdownBorderColor
        {
            get { return int.Parse($"{DropdownBorderColor.Color.R:X2}{DropdownBorderColor.Color.G:X2}{DropdownBorderColor.Color.B:X2}", NumberStyles.HexNumber); }
            set
            {
                if (value >= 0)
                {
                    var swatch = System.Drawing.Color.FromArgb(value);
                    DropdownBorderColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(swatch.R, swatch.G, swatch.B));
                    OnPropertyChanged(nameof(DropdownBorderColor));
                }
            }
        }

        private int FormfieldDropdownBackColor
        {
            get { return int.Parse($"{DropdownBackColor.Color.R:X2}{DropdownBackColor.Color.G:X2}{DropdownBackColor.Color.B:X2}", NumberStyles.HexNumber); }
            set
            {
                if (value >= 0)
                {
                    var swatch = System.Drawing.Color.FromArgb(value);
                    DropdownBackColor = new SolidColorBrush(System.Windows.Media.Color.FromRgb(swatch.R, swatch.G, swatch.B));
                    OnPropertyChanged(nameof(DropdownBackColor));
                }
            }
        }

        /// <summary>
        /// Bindable brushes shown as colour swatches. The auto-properties raise no notification
        /// themselves; the matching int setters raise it after replacing the brush.
        /// </summary>
        public SolidColorBrush TextfieldBorderColor { get; set; }
        public SolidColorBrush TextfieldBackColor { get; set; }
        public SolidColorBrush CheckboxBorderColor { get; set; }
        public SolidColorBrush CheckboxBackColor { get; set; }
        public SolidColorBrush DropdownBorderColor { get; set; }
        public SolidColorBrush DropdownBackColor { get; set; }

        /// <summary>
        /// Fallback colours in the dialog's 0xRRGGBB order, applied when a colour option is off:
        /// white for borders and light gray (0xC0C0C0) for backgrounds.
        /// </summary>
        private int defaultTextfieldBorderColor = 0xFFFFFF;
        private int defaultTextfieldBackColor = 0xC0C0C0;
        private int defaultCheckboxBackColor = 0xC0C0C0;
        private int defaultDropdownBorderColor = 0xFFFFFF;
        private int defaultDropdownBackColor = 0xC0C0C0;

        /// <summary>
        /// Matches any run of one or more non-digit characters, so a string is accepted only if it
        /// contains digits alone.
        /// </summary>
        private readonly Regex _regex = new Regex("[^0-9]+"); // regex that matches disallowed text

        public FormsDialog(ResourceManager Manager, SettingsReader BrewerSettings)
        {
            this.Manager = Manager;
            this.BrewerSettings = BrewerSettings;

            // DataContext is set to the dialog itself so the XAML bindings resolve against the
            // brush properties declared here.
            DataContext = this;

            // Must run before LoadResources and SetUIStatus, because both touch named controls
            // that InitializeComponent creates.
            InitializeComponent();
            LoadResources();
            SetUIStatus();
        }

        /// <summary>
        /// Pushes the settings onto the controls, then loads the private fields and refreshes the
        /// bindings.
        /// </summary>
        private void SetUIStatus()
        {
            // There is no default branch, so a style other than Check or Cross leaves both radio
            // buttons unchecked.
            switch (BrewerSettings.CheckBoxStyle)
            {
                case CheckBoxStyle.Check:
                    RadioCheck.IsChecked = true;
                    break;
                case CheckBoxStyle.Cross:
                    RadioCross.IsChecked = true;
                    break;
            }

            if(BrewerSettings.FormfieldUseAutoTextHeight)
            {
                FormsDialogRadioButtonUseAutoTextHeight.IsChecked = true;
            }
            else
            {
                FormsDialogRadioButtonUseFixedTextHeight.IsChecked = true;
            }

            // The unlimited box is shared by both width modes. It shows the inverse of whichever
            // max-chars flag belongs to the active mode.
            if (BrewerSettings.FormfieldUseDefaultTextWidth)
            {
                FormsDialogRadioButtonUseDefaultTextWidth.IsChecked = true;
                FormsDialogCheckBoxUnlimitedCharInput.IsChecked = !BrewerSettings.FormfieldUseDefaultTextMaxChars;
            }
            else
            {
                FormsDialogRadioButtonUseInternalCharCount.IsChecked = true;
                FormsDialogCheckBoxUnlimitedCharInput.IsChecked = !BrewerSettings.FormfieldUseInternalCharCountMaxChars;
            }
            // The count is written in both width modes, so the box always shows the stored number.
            FormsDialogInternalCharCount.Text = BrewerSettings.FormfieldInternalCharCount.ToString();

            FormsDialogCheckBoxUseTextfieldBorder.IsChecked = BrewerSettings.FormfieldUseTextfieldBorder;
            FormsDialogCheckBoxUseTextfieldBackColor.IsChecked = BrewerSettings.FormfieldUseTextfieldBackColor;
            FormsDialogCheckBoxUseCheckboxBorder.IsChecked = BrewerSettings.FormfieldUseCheckboxBorder;
            FormsDialogCheckBoxUseCheckboxBackColor.IsChecked = BrewerSettings.FormfieldUseCheckboxBackColor;
            FormsDialogCheckBoxUseDropdownBorder.IsChecked = BrewerSettings.FormfieldUseDropdownBorder;
            FormsDialogCheckBoxUseDropdownBackColor.IsChecked = BrewerSettings.FormfieldUseDropdownBackColor;

            // Runs after the controls are set, so the fields end up equal to the settings whatever
            // the control changes above did to them. This includes colours that an unchecking
            // handler may have reset to defaults.
            UpdateStatusFromSettings();
            // Raises a single notification so the swatches pick up the brushes assigned in
            // UpdateStatusFromSettings.
            NotifyAllPropertiesHaveChanged();
        }

        /// <summary>
        /// Copies every setting into the working fields. Each colour comes from the settings
        /// (byte-swapped) only when its use flag is on; otherwise the dialog default is used. For
        /// example, a text-field border flag of false shows white regardless of the stored colour.
        /// </summary>
        private void UpdateStatusFromSettings()
        {
            CheckBoxStyle = BrewerSettings.CheckBoxStyle;
            FormfieldUseAutoTextHeight = BrewerSettings.FormfieldUseAutoTextHeight;
            FormfieldUseDefaultTextWidth = BrewerSettings.FormfieldUseDefaultTextWidth;
            FormfieldUseDefaultTextMaxChars = BrewerSettings.FormfieldUseDefaultTextMaxChars;
            FormfieldUseInternalCharCount = BrewerSettings.FormfieldUseInternalCharCount;
            FormfieldInternalCharCount = BrewerSettings.FormfieldInternalCharCount;
            FormfieldUseInternalCharCountMaxChars = BrewerSettings.FormfieldUseInternalCharCountMaxChars;
            FormfieldUseTextfieldBorder = BrewerSettings.FormfieldUseTextfieldBorder;
            // Assigning through the int property also rebuilds the brush and raises its change
            // notification.
            FormfieldTextfieldBorderColor = FormfieldUseTextfieldBorder ? swapRGBandBGR(BrewerSettings.FormfieldTextfieldBorderColor) : defaultTextfieldBorderColor;
            FormfieldUseTextfieldBackColor = BrewerSettings.FormfieldUseTextfieldBackColor;
            FormfieldTextfieldBackColor = FormfieldUseTextfieldBackColor ? swapRGBandBGR(BrewerSettings.FormfieldTextfieldBackColor) : defaultTextfieldBackColor;
            FormfieldUseCheckboxBorderColor = BrewerSettings.FormfieldUseCheckboxBorder;
            FormfieldCheckboxBorderColor = FormfieldUseCheckboxBorderColor ? swapRGBandBGR(BrewerSettings.FormfieldCheckboxBorderColor) : defaultCheckboxBorderColor;
            FormfieldUseCheckboxBackColor = BrewerSettings.FormfieldUseCheckboxBackColor;
            FormfieldCheckboxBackColor = FormfieldUseCheckboxBackColor ? swapRGBandBGR(BrewerSettings.FormfieldCheckboxBackColor) : defaultCheckboxBackColor;
            FormfieldUseDropdownBorderColor = BrewerSettings.FormfieldUseDropdownBorder;
            FormfieldDropdownBorderColor = FormfieldUseDropdownBorderColor ? swapRGBandBGR(BrewerSettings.FormfieldDropdownBorderColor) : defaultDropdownBorderColor;
            FormfieldUseDropdownBackColor = BrewerSettings.FormfieldUseDropdownBackColor;
            FormfieldDropdownBackColor = FormfieldUseDropdownBackColor ? swapRGBandBGR(BrewerSettings.FormfieldDropdownBackColor) : defaultDropdownBackColor;
        }

        /// <summary>
        /// Reverse of UpdateStatusFromSettings. Colours are swapped back to the stored byte order,
        /// and each colour is written even when its flag is off. In that case the value is the
        /// default that the handler or loader put there.
        /// </summary>
        private void SaveStatusToSettingsCache()
        {
            BrewerSettings.CheckBoxStyle = CheckBoxStyle;
            BrewerSettings.FormfieldUseAutoTextHeight = FormfieldUseAutoTextHeight;
            BrewerSettings.FormfieldUseDefaultTextWidth = FormfieldUseDefaultTextWidth;
            BrewerSettings.FormfieldUseDefaultTextMaxChars = FormfieldUseDefaultTextMaxChars;
            BrewerSettings.FormfieldUseInternalCharCount = FormfieldUseInternalCharCount;
            BrewerSettings.FormfieldInternalCharCount = FormfieldInternalCharCount;
            BrewerSettings.FormfieldUseInternalCharCountMaxChars = FormfieldUseInternalCharCountMaxChars;
            BrewerSettings.FormfieldUseTextfieldBorder = FormfieldUseTextfieldBorder;
            BrewerSettings.FormfieldTextfieldBorderColor = swapRGBandBGR(FormfieldTextfieldBorderColor);
            BrewerSettings.FormfieldUseTextfieldBackColor = FormfieldUseTextfieldBackColor;
            BrewerSettings.FormfieldTextfieldBackColor = swapRGBandBGR(FormfieldTextfieldBackColor);
            BrewerSettings.FormfieldUseCheckboxBorder = FormfieldUseCheckboxBorderColor;
            BrewerSettings.FormfieldCheckboxBorderColor = swapRGBandBGR(FormfieldCheckboxBorderColor);
            BrewerSettings.FormfieldUseCheckboxBackColor = FormfieldUseCheckboxBackColor;
            BrewerSettings.FormfieldCheckboxBackColor = swapRGBandBGR(FormfieldCheckboxBackColor);
            BrewerSettings.FormfieldUseDropdownBackColor = FormfieldUseDropdownBackColor;
            BrewerSettings.FormfieldDropdownBackColor = swapRGBandBGR(FormfieldDropdownBackColor);
            BrewerSettings.FormfieldUseDropdownBorder = FormfieldUseDropdownBorderColor;
            BrewerSettings.FormfieldDropdownBorderColor = swapRGBandBGR(FormfieldDropdownBorderColor);
        }

        private void WindowSourceInitialized(object sender, EventArgs e)
        {
            //Hide the Window Icon from Titlebar
            IconHelper.RemoveIcon(this);
        }

        /// <summary>
        ///     Update any text displayed in the UI to match the current Culture
        /// </summary>
        public void LoadResources()
        {
            // Header text
            ActiveXTab.Header = Manager.GetString("formfield");
            // GetObject returns object; the cast to Bitmap throws if the resource under that key
            // is some other type.
            ImageCross.Source = BitmapHelper.BitmapImageFactory((Bitmap)Manager.GetObject("FormfieldCross"));
            ImageCheck.Source = BitmapHelper.BitmapImageFactory((Bitmap)Manager.GetObject("FormfieldCheck"));
            Title = Manager.GetString("FormsDialogTitle");
            CBStyle.Content = Manager.GetString("FormfieldStyle");
            CBStyleCheck.Text = Manager.GetString("FormfieldCheck");
            CBStyleCross.Text = Manager.GetString("FormfieldCross");
            ButtonInfo.Text = Manager.GetString("MoreInfo");
            ButtonOKContent.Text = Manager.GetString("OK");
            ButtonCancelContent.Text = Manager.GetString("Cancel");
            LegacyTab.Header = Manager.GetString("legacy");
            FormsDialogFontSizeOptionsText.Text = Manager.GetString("FormsDialogTextHeightOptions");
            FormsDialogFontSizeTooltip.ToolTip = Manager.GetString("FormsDialogTextHeightTooltip");
            FormsDialogRadioButtonUseFixedTextHeight.Content = Manager.GetString("FormsDialogUseFixedTextHeight");
            FormsDialogRadioButtonUseAutoTextHeight.Content = Manager.GetString("FormsDialogUseAutoTextHeight");
            FormsDialogTextFieldsWidthOptions.Text = Manager.GetString("FormsDialogTextFieldsWidthOptions");
            FormsDialogTextFieldsWidthTooltip.ToolTip = Manager.GetString("FormsDialogTextFieldsWidthTooltip");
            FormsDialogRadioButtonUseDefaultTextWidthContent.Text = Manager.GetString("FormsDialogRadioButtonUseDefaultTextWidth");
            FormsDialogRadioButtonUseInternalCharCountContent.Text = Manager.GetString("FormsDialogRadioButtonUseInternalCharCount");
            FormsDialogCheckBoxUnlimitedCharInputContent.Text = Manager.GetString("FormsDialogUnlimitedCharInput");
            FormsDialogCharacters.Text = Manager.GetString("FormsDialogCharacters");
            FormsDialogFields.Header = Manager.GetString("FormsDialogFields");
            FormsDialogColors.Header = Manager.GetString("FormsDialogColors");
            FormsDialogTextBoxesText.Text = Manager.GetString("FormsDialogTextBoxes");
            FormsDialogCheckBoxUseTextfieldBorder.Content = Manager.GetString("FormsDialogUseBorderColor");
            FormsDialogCheckBoxUseTextfieldBackColor.Content = Manager.GetString("FormsDialogUseBackColor");
            FormsDialogCheckboxesText.Text = Manager.GetString("FormsDialogCheckboxes");
            // The three border checkboxes share one resource key, and the three back-colour
            // checkboxes share another, so they always carry the same label.
            FormsDialogCheckBoxUseCheckboxBorder.Content = Manager.GetString("FormsDialogUseBorderColor");
            FormsDialogCheckBoxUseCheckboxBackColor.Content = Manager.GetString("FormsDialogUseBackColor");
            FormsDialogDropdownsText.Text = Manager.GetString("FormsDialogDropdowns");
            FormsDialogCheckBoxUseDropdownBorder.Content = Manager.GetString("FormsDialogUseBorderColor");
            FormsDialogCheckBoxUseDropdownBackColor.Content = Manager.GetString("FormsDialogUseBackColor");
            // All three preview controls show the same placeholder string.
            TextboxPreview.Text = Manager.GetString("FormsDialogPreviewPlaceholderText");
            CheckBoxPreview.Content = Manager.GetString("FormsDialogPreviewPlaceholderText");
            DropdownPreview.Text = Manager.GetString("FormsDialogPreviewPlaceholderText");
        }

        /// <summary>
        /// Finish up any actions after the OK button has been pressed
        /// </summary>
        private void ButtonOKClick(object sender, RoutedEventArgs e)
        {
            // Settings are written before the window closes. This is the step that makes the
            // dialog's edits visible to other holders of BrewerSettings.
            SaveStatusToSettingsCache();
            this.Close();
        }

        /// <summary>
        /// Fires when a radio button becomes checked. The two style radios together decide the
        /// value that OK will save.
        /// </summary>
        private void RadioCheckChecked(object sender, RoutedEventArgs e) => CheckBoxStyle = CheckBoxStyle.Check;
        private void RadioCrossChecked(object sender, RoutedEventArgs e) => CheckBoxStyle = CheckBoxStyle.Cross;

        private void RadioButtonFormfieldUseAutoTextHeight(object sender, RoutedEventArgs e) => FormfieldUseAutoTextHeight = true;
        private void RadioButtonFormfieldUseFixedTextHeight(object sender, RoutedEventArgs e) => FormfieldUseAutoTextHeight = false;

        /// <summary>
        /// Keeps the two width flags mutually exclusive; the internal-count handler below sets the
        /// opposite pair.
        /// </summary>
        private void RadioButtonFormfieldUseDefaultTextWidth(object sender, RoutedEventArgs e)
        {
            FormfieldUseDefaultTextWidth = true;
            FormfieldUseInternalCharCount = false;
        }

        private void RadioButtonFormfieldUseInternalCharCount(object sender, RoutedEventArgs e)
        {
            FormfieldUseDefaultTextWidth = false;
            FormfieldUseInternalCharCount = true;
        }

        /// <summary>
        /// Sets both max-chars flags together, so they stay equal after any toggle. Checked,
        /// meaning unlimited, gives false for both; unchecked gives true for both. The
        /// mode-specific split in SetUIStatus therefore collapses to one shared value once the box
        /// is used.
        /// </summary>
        private void CheckBoxFormfieldUnlimitCharInput(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUnlimitedCharInput.IsChecked.GetValueOrDefault())
            {
                FormfieldUseDefaultTextMaxChars = false;
                FormfieldUseInternalCharCountMaxChars = false;
            }
            else
            {
                FormfieldUseDefaultTextMaxChars = true;
                FormfieldUseInternalCharCountMaxChars = true;
            }
        }

        /// <summary>
        /// Checking keeps the current colour. Unchecking resets the colour to its default so the
        /// swatch and the saved value match an unused option. The five handlers that follow use the
        /// same pattern.
        /// </summary>
        private void CheckBoxFormfieldUseTextfieldBorder(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUseTextfieldBorder.IsChecked.GetValueOrDefault())
            {
                FormfieldUseTextfieldBorder = true;
            }
            else
            {
                FormfieldUseTextfieldBorder = false;
                FormfieldTextfieldBorderColor = defaultTextfieldBorderColor;
            }
        }

        private void CheckBoxFormfieldUseTextfieldBackColor(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUseTextfieldBackColor.IsChecked.GetValueOrDefault())
            {
                FormfieldUseTextfieldBackColor = true;
            }
            else
            {
                FormfieldUseTextfieldBackColor = false;
                FormfieldTextfieldBackColor = defaultTextfieldBackColor;
            }
        }

        private void CheckBoxFormfieldUseCheckboxBorder(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUseCheckboxBorder.IsChecked.GetValueOrDefault())
            {
                FormfieldUseCheckboxBorderColor = true;
            }
            else
            {
                FormfieldUseCheckboxBorderColor = false;
                FormfieldCheckboxBorderColor = defaultCheckboxBorderColor;
            }
        }

        private void CheckBoxFormfieldUseCheckboxBackColor(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUseCheckboxBackColor.IsChecked.GetValueOrDefault())
            {
                FormfieldUseCheckboxBackColor = true;
            }
            else
            {
                FormfieldUseCheckboxBackColor = false;
                FormfieldCheckboxBackColor = defaultCheckboxBackColor;
            }
        }

        private void CheckBoxFormfieldUseDropdownBorder(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUseDropdownBorder.IsChecked.GetValueOrDefault())
            {
                FormfieldUseDropdownBorderColor = true;
            }
            else
            {
                FormfieldUseDropdownBorderColor = false;
                FormfieldDropdownBorderColor = defaultDropdownBorderColor;
            }
        }

        private void CheckBoxFormfieldUseDropdownBackColor(object sender, RoutedEventArgs e)
        {
            if (FormsDialogCheckBoxUseDropdownBackColor.IsChecked.GetValueOrDefault())
            {
                FormfieldUseDropdownBackColor = true;
            }
            else
            {
                FormfieldUseDropdownBackColor = false;
                FormfieldDropdownBackColor = defaultDropdownBackColor;
            }
        }

        /// <summary>
        /// Shared click handler for all six colour buttons. The clicked button's XAML name decides
        /// which colour property receives the choice.
        /// </summary>
        private void PickColor(object sender, RoutedEventArgs e)
        {
            // The cast with as yields null for a non-Button sender, and reading Name on that
            // throws. The handler therefore relies on being attached only to buttons.
            var buttonName = (sender as System.Windows.Controls.Button).Name;
            ColorDialog colorDialog = new ColorDialog();

            // Nothing changes if the user cancels the colour dialog.
            if(colorDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // Builds the same 0xRRGGBB int as the property getters, so a chosen red of 255, 0,
                // 0 becomes 0xFF0000.
                var value = int.Parse($"{colorDialog.Color.R:X2}{colorDialog.Color.G:X2}{colorDialog.Color.B:X2}", NumberStyles.HexNumber);
                switch (buttonName)
                {
                    case "TextfieldBorderColorButton":
                        FormfieldTextfieldBorderColor = value;
                        break;
                    case "TextfieldBackColorButton":
                        FormfieldTextfieldBackColor = value;
                        break;
                    case "CheckBoxBorderColorButton":
                        FormfieldCheckboxBorderColor = value;
                        break;
                    case "CheckBoxBackColorButton":
                        FormfieldCheckboxBackColor = value;
                        break;
                    case "DropdownBorderColorButton":
                        FormfieldDropdownBorderColor = value;
                        break;
                    case "DropdownBackColorButton":
                        FormfieldDropdownBackColor = value;
                        break;
                    // A button name not listed here leaves every colour unchanged.
                    default:
                        break;
                };
            }
        }

        private void MoreInfoClick(object sender, RoutedEventArgs e)
        {
            // Starts a process for a fixed help address; no dialog state is involved.
            Process.Start(@"https://www.vendor.example/online/24_faqs/faqs.php?entry_id=516");
        }

        private bool IsTextAllowed(string text)
        {
            // An empty string contains no non-digit run, so it counts as allowed.
            return !_regex.IsMatch(text);
        }

        /// <summary>
        /// Marking the event handled stops the typed characters from reaching the text box, so
        /// keystrokes that are not digits are dropped.
        /// </summary>
        private void PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            e.Handled = !IsTextAllowed(e.Text);
        }

        /// <summary>
        /// Updates the count only when the whole text parses as an int. An empty box, or a number
        /// above int.MaxValue such as "99999999999", leaves the previous count in place.
        /// </summary>
        private void InternalCharCountChanged(object sender, System.Windows.Controls.TextChangedEventArgs args)
        {
            if (int.TryParse(FormsDialogInternalCharCount.Text, out var charCount))
            {
                FormfieldInternalCharCount = charCount;
            }
        }

        #region EventHandling
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// CallerMemberName fills in the calling member's name when no argument is given. A null
        /// name is passed through unchanged.
        /// </summary>
        internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }

        public void NotifyAllPropertiesHaveChanged()
        {
            // A null property name tells WPF bindings that every property on the source changed,
            // so all bound values are re-read.
            OnPropertyChanged(null);
        }

        #endregion

        /// <summary>
        /// Reverses the order of the low three bytes and drops the top byte. BitConverter returns
        /// bytes in machine order, which puts the lowest byte first on a little-endian machine. For
        /// 0x00123456 the bytes are 56 34 12 00, giving 0x563412. Applying it twice restores the
        /// low 24 bits, which is why load and save both call it.
        /// </summary>
        private int swapRGBandBGR(int colorCode)
        {
            var bytes = BitConverter.GetBytes(colorCode);
            return (bytes[0] << 16) + (bytes[1] << 8) + bytes[2];
        }
    }
}
