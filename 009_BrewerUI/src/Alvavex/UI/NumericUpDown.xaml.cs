/*
 * An integer spinner whose Value is kept between Minimum and Maximum. The Value callback corrects
 * out-of-range values, refreshes the text box and enables or disables the buttons, and range
 * changes correct the current value again. The buttons and the Up/Down keys move Value by Step,
 * clamped at the bounds. The text box accepts only digit input and commits its text when it loses
 * focus, and Value binds two-way by default.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Alvavex.UI
{
    public partial class NumericUpDown : UserControl
    {
        [Bindable(true)]
        public static readonly DependencyProperty ValueProperty =
            DependencyProperty.Register(
                nameof(Value),
                typeof(int),
                typeof(NumericUpDown),
                new FrameworkPropertyMetadata(
                    0,
                    FrameworkPropertyMetadataOptions.BindsTwoWayByDefault,
                    OnValueChanged));

        [Bindable(true)]
        public static readonly DependencyProperty MinimumProperty =
            DependencyProperty.Register(
                nameof(Minimum),
                typeof(int),
                typeof(NumericUpDown),
                new PropertyMetadata(0, OnRangeChanged));

        [Bindable(true)]
        public static readonly DependencyProperty MaximumProperty =
            DependencyProperty.Register(
                nameof(Maximum),
                typeof(int),
                typeof(NumericUpDown),
                new PropertyMetadata(100, OnRangeChanged));

        /// <summary>
        /// Has no callback: a new Step takes effect on the next button press or key.
        /// </summary>
        [Bindable(true)]
        public static readonly DependencyProperty StepProperty =
            DependencyProperty.Register(
                nameof(Step),
                typeof(int),
                typeof(NumericUpDown),
                new PropertyMetadata(1));

        public int Value
        {
            get { return (int)GetValue(ValueProperty); }
            set { SetValue(ValueProperty, value); }
        }

        public int Minimum
        {
            get { return (int)GetValue(MinimumProperty); }
            set { SetValue(MinimumProperty, value); }
        }

        public int Maximum
        {
            get { return (int)GetValue(MaximumProperty); }
            set { SetValue(MaximumProperty, value); }
        }

        public int Step
        {
            get { return (int)GetValue(StepProperty); }
            set { SetValue(StepProperty, value); }
        }

        public NumericUpDown()
        {
            InitializeComponent();
        }

        private static void OnValueChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown control = (NumericUpDown)d;
            int newValue = (int)e.NewValue;

            // Ensure value is within min/max bounds
            int correctedValue = System.Math.Max(control.Minimum, System.Math.Min(control.Maximum, newValue));
            // An out-of-range value is written back corrected; that nested call updates the text
            // and buttons, so this call returns. Example: with Minimum 0 and Maximum 100, setting
            // 150 stores 100. If Minimum exceeds Maximum, the result is always Minimum.
            if (correctedValue != newValue)
            {
                control.Value = correctedValue;
                return;
            }
            // Named parts stay null until InitializeComponent has run.
            if (control.ValueTextBox != null)
            {
                control.ValueTextBox.Text = newValue.ToString();
            }
            control.UpdateButtonStates();
        }

        private static void OnRangeChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            NumericUpDown control = (NumericUpDown)d;
            // The buttons are refreshed first because the Value callback below runs only if the
            // value actually changes.
            control.UpdateButtonStates();
            // Ensure current value is within new range
            int correctedValue = System.Math.Max(control.Minimum, System.Math.Min(control.Maximum, control.Value));
            if (correctedValue != control.Value)
            {
                control.Value = correctedValue;
            }
        }

        private void UpdateButtonStates()
        {
            if (IncreaseButton != null)
                IncreaseButton.IsEnabled = Value < Maximum;
            if (DecreaseButton != null)
                DecreaseButton.IsEnabled = Value > Minimum;
        }

        private void IncreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Value = System.Math.Min(Maximum, Value + Step);
            // Returns focus to the text box so the Up/Down keys, which are handled there, keep
            // working after a click.
            ValueTextBox.Focus();
        }

        private void DecreaseButton_Click(object sender, RoutedEventArgs e)
        {
            Value = System.Math.Max(Minimum, Value - Step);
            ValueTextBox.Focus();
        }

        private void ValueTextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            string digits = e.Text;

            // Any non-digit in the composition blocks all of it, so a minus sign cannot be typed
            // and negative values cannot be entered this way.
            for (int i = 0; i < digits.Length; i++)
            {
                if (!char.IsDigit(digits[i]))
                {
                    e.Handled = true; // Block non-digit input
                    break;
                }
            }
        }

        private void ValueTextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Text that is empty or too large for int fails to parse and is replaced by the
            // current Value.
            if (int.TryParse(ValueTextBox.Text, out int newValue))
            {
                Value = System.Math.Max(Minimum, System.Math.Min(Maximum, newValue));
                // The text is rewritten here because no change callback runs when the clamped
                // value equals the old Value. Example: typing 250 while Value is already 100 and
                // Maximum is 100.
                ValueTextBox.Text = Value.ToString();
            }
            else
            {
                ValueTextBox.Text = Value.ToString();
            }
        }

        private void ValueTextBox_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Up)
            {
                Value = System.Math.Min(Maximum, Value + Step);
                // Handled keeps these keys from moving the caret.
                e.Handled = true;
            }
            else if (e.Key == Key.Down)
            {
                Value = System.Math.Max(Minimum, Value - Step);
                e.Handled = true;
            }
        }
    }
}
