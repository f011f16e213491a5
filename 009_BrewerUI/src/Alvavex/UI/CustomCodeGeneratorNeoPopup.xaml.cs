/*
 * Generator panel shown inside the parent control's popup. Each of three radio buttons fills
 * GeneratorText with a random string of Level1Length, Level2Length or MaxLength characters, drawn
 * from GeneratorCharacters or a built-in pool. GeneratorText is bound two-way to the parent, so a
 * generated value flows back into the parent's entry and strength evaluation. ShieldSource tells
 * the parent that the current change came from a shield button, and the parent calls UncheckAll
 * after any other edit. The panel remembers the previously focused element and restores focus to
 * it when closed by the close button or Escape.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;

namespace Alvavex.UI
{
    public partial class CustomCodeGeneratorNeoPopup : UserControl
    {
        #region constructor

        public CustomCodeGeneratorNeoPopup()
        {
            InitializeComponent();
        }

        #endregion

        #region actual details

        [Bindable(true)] public static readonly DependencyProperty GeneratorTextProperty = DependencyProperty.Register(nameof(GeneratorText), typeof(string), typeof(CustomCodeGeneratorNeoPopup));
        public static readonly DependencyProperty GeneratorTextLengthProperty = DependencyProperty.Register(nameof(GeneratorTextLength), typeof(int), typeof(CustomCodeGeneratorNeoPopup));

        [Bindable(true)] public static readonly DependencyProperty Level1LengthProperty = DependencyProperty.Register(nameof(Level1Length), typeof(int), typeof(CustomCodeGeneratorNeoPopup), new UIPropertyMetadata(16));
        [Bindable(true)] public static readonly DependencyProperty Level2LengthProperty = DependencyProperty.Register(nameof(Level2Length), typeof(int), typeof(CustomCodeGeneratorNeoPopup), new UIPropertyMetadata(32));
        [Bindable(true)] public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(CustomCodeGeneratorNeoPopup), new UIPropertyMetadata(127));

        [Bindable(true)] public static readonly DependencyProperty GeneratorCharactersProperty = DependencyProperty.Register(nameof(GeneratorCharacters), typeof(string), typeof(CustomCodeGeneratorNeoPopup));

         public static readonly DependencyProperty CrackTimeProperty = DependencyProperty.Register(nameof(CrackTime), typeof(string), typeof(CustomCodeGeneratorNeoPopup));

        public string GeneratorText
        {
            get => (string)GetValue(GeneratorTextProperty);
            set => SetValue(GeneratorTextProperty, value);
        }

        public int GeneratorTextLength
        {
            get => (int)GetValue(GeneratorTextLengthProperty);
            set => SetValue(GeneratorTextLengthProperty, value);
        }

        public int Level1Length
        {
            get => (int)GetValue(Level1LengthProperty);
            set => SetValue(Level1LengthProperty, value);
        }
        public int Level2Length
        {
            get => (int)GetValue(Level2LengthProperty);
            set => SetValue(Level2LengthProperty, value);
        }
        public int MaxLength
        {
            get => (int)GetValue(MaxLengthProperty);
            set => SetValue(MaxLengthProperty, value);
        }

        public string GeneratorCharacters
        {
            get => (string)GetValue(GeneratorCharactersProperty);
            set => SetValue(GeneratorCharactersProperty, value);
        }

        public string CrackTime
        {
            get => (string)GetValue(CrackTimeProperty);
            set => SetValue(CrackTimeProperty, value);
        }
        #endregion

        #region Pin Generator

        /// <summary>
        /// Pure string generator, which grabs a set of characters from it's parameter and generates a string of given size whith any of these characters.
        /// </summary>
        /// <param name="Length">amount of characters in the resulting string</param>
        /// <param name="AllowedCharacters">the pool of characters to pick from</param>
        /// <returns>the generated string</returns>
        private string GenerateRandomString(int Length, string AllowedCharacters)
        {
            int AllowedLength = AllowedCharacters.Length;
            // A Length of zero returns an empty string, and a negative Length throws when the
            // array is created.
            char[] Result = new char[Length];
            byte[] Buffer = new byte[4];

            using (RandomNumberGenerator Randomizer = RandomNumberGenerator.Create())
            {
                for (int Step = 0; Step < Length; Step++)
                {
                    Randomizer.GetBytes(Buffer);
                    // Each character takes four bytes from the cryptographic generator, reads them
                    // as an unsigned 32-bit number and uses its remainder by the pool size as the
                    // index. With a 10-character pool, a value of 4,000,000,007 picks index 7.
                    // AllowedCharacters must be non-empty, since a pool size of zero would divide
                    // by zero.
                    Result[Step] = AllowedCharacters[(int)(BitConverter.ToUInt32(Buffer, 0) % (uint)AllowedLength)];
                }
            }

            return new string(Result);
        }

        #endregion

        #region click event handling
        /// <summary>
        /// True only while a shield click is producing its value. The parent's change callback uses
        /// it to tell generated text from typed text and leave the radio selection alone.
        /// </summary>
        public bool ShieldSource { get; private set; } = false;

        private async void ShieldClick(object sender, RoutedEventArgs e)
        {
            // The lengths and the character pool are read here on the UI thread, because
            // dependency properties cannot be read inside Task.Run.
            if (sender is RadioButton Receiver)
            {
                //Base details
                int Level1 = Level1Length, Level2 = Level2Length, Level3 = MaxLength;
                // Built-in pool used whenever GeneratorCharacters is null, empty or only
                // whitespace, so GenerateRandomString never receives an empty pool.
                string sourceCharacters = "!\"¬$&/()=?%_0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz";

                //override only if a valid string was provided
                if (!string.IsNullOrWhiteSpace(GeneratorCharacters))
                {
                    sourceCharacters = GeneratorCharacters;
                }

                // Set before the assignment to GeneratorText and cleared after it. The assignment
                // runs on the UI thread after the await, and the two-way binding carries it to the
                // parent while the flag is still true.
                ShieldSource = true;

                // Chooses the length from the button's x:Name. A sender with any other name
                // assigns nothing, although the flag is still set and cleared.
                switch (Receiver.Name)
                {
                    //Level 1
                    case "Shield1": GeneratorText = await System.Threading.Tasks.Task.Run(() => GenerateRandomString(Level1, sourceCharacters)); break;
                    //level 2
                    case "Shield2": GeneratorText = await System.Threading.Tasks.Task.Run(() => GenerateRandomString(Level2, sourceCharacters)); break;
                    //Level 3
                    case "Shield3": GeneratorText = await System.Threading.Tasks.Task.Run(() => GenerateRandomString(Level3, sourceCharacters)); break;
                }

                ShieldSource = false;
            }
        }
        #endregion

        #region reset radiobuttons
        /// <summary>
        /// Called by the parent whenever GeneratorText changes from a source other than a shield
        /// button.
        /// </summary>
        public void UncheckAll()
        {
            //uncheck all
            Shield1.IsChecked = false;
            Shield2.IsChecked = false;
            Shield3.IsChecked = false;
        }
        #endregion

        #region focus handling
        /// <summary>
        /// Records the element that had keyboard focus before the popup opened, then asks for focus
        /// on this panel. FocusCache may be null, and the close paths then leave focus where it is.
        /// </summary>
        public void StealFocus(IInputElement FocusCache)
        {
            this.FocusCache = FocusCache;
            this.Focus();
        }
        private IInputElement FocusCache = null;

        private void ClosePopupClick(object sender, RoutedEventArgs e)
        {
            // Closes only when this panel is the direct child of a Popup, as in the parent XAML;
            // otherwise the click does nothing.
            if (Parent is Popup PopupContainer)
            {
                PopupContainer.IsOpen = false;
                FocusCache?.Focus();
            }
        }

        private void UserControlKeyDown(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Escape)
            {
                if (Parent is Popup PopupContainer)
                {
                    // Marks Escape as handled so it does not travel further once the popup has
                    // closed.
                    e.Handled = true;
                    PopupContainer.IsOpen = false;
                    FocusCache?.Focus();
                }
            }
        }
        #endregion


    }
}
