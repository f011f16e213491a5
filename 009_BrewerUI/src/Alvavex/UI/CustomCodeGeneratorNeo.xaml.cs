/*
 * Wraps a text entry around one GeneratorText dependency property. The entry is either a masked
 * PasswordBox or a plain TextBox, chosen once when the control loads. Every change to
 * GeneratorText runs OnGeneratorTextChanged, whether the text was typed, entered in the password
 * field or produced by the popup. That callback scores the text with zxcvbn on a worker thread and
 * posts CrackScore, CrackTime and the length back through the dispatcher. The popup shares
 * GeneratorText through a two-way binding. Two flags, PasswordEventSource here and ShieldSource on
 * the popup, stop the callback from undoing the change that raised it.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Input;
using System.Windows.Threading;

namespace Alvavex.UI
{
    public partial class CustomCodeGeneratorNeo : UserControl, ITranslatable
    {
        #region properties

        #region public

        [Bindable(true)] public static readonly DependencyProperty TranslatorProperty = DependencyProperty.Register(nameof(Translator), typeof(Func<string, string>), typeof(CustomCodeGeneratorNeo));
        /// <summary>
        /// Defaults to an empty string rather than null, so the change callback always has text to
        /// evaluate. The callback is the only place where scoring and password syncing start.
        /// </summary>
        [Bindable(true)] public static readonly DependencyProperty GeneratorTextProperty = DependencyProperty.Register(nameof(GeneratorText), typeof(string), typeof(CustomCodeGeneratorNeo), new FrameworkPropertyMetadata(string.Empty, OnGeneratorTextChanged));
        /// <summary>
        /// Private and written only from the dispatcher callback below. The XAML binds it into the
        /// popup, which therefore receives the length of the last evaluated text.
        /// </summary>
        private static readonly DependencyProperty GeneratorTextLengthProperty = DependencyProperty.Register(nameof(GeneratorTextLength), typeof(int), typeof(CustomCodeGeneratorNeo));

        [Bindable(true)] public static readonly DependencyProperty ErrorFeedbackProperty = DependencyProperty.Register(nameof(ErrorFeedback), typeof(bool), typeof(CustomCodeGeneratorNeo), new UIPropertyMetadata(false));
        [Bindable(true)] public static readonly DependencyProperty ErrorTextProperty = DependencyProperty.Register(nameof(ErrorText), typeof(string), typeof(CustomCodeGeneratorNeo), new UIPropertyMetadata(string.Empty));

        [Bindable(true)] public static readonly DependencyProperty IsPasswordProperty = DependencyProperty.Register(nameof(IsPassword), typeof(bool), typeof(CustomCodeGeneratorNeo), new UIPropertyMetadata(false));

        /// <summary>
        /// The popup uses Level1Length, Level2Length and MaxLength as the lengths for levels one to
        /// three. MaxLength also caps the TextBox and truncates the PasswordBox.
        /// </summary>
        [Bindable(true)] public static readonly DependencyProperty Level1LengthProperty = DependencyProperty.Register(nameof(Level1Length), typeof(int), typeof(CustomCodeGeneratorNeo), new UIPropertyMetadata(16));
        [Bindable(true)] public static readonly DependencyProperty Level2LengthProperty = DependencyProperty.Register(nameof(Level2Length), typeof(int), typeof(CustomCodeGeneratorNeo), new UIPropertyMetadata(32));
        [Bindable(true)] public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(nameof(MaxLength), typeof(int), typeof(CustomCodeGeneratorNeo), new UIPropertyMetadata(127));

        /// <summary>
        /// Formats MaxLength into the translated pattern stored under CODE_GENERATOR_MINIMUM. It
        /// calls Translator directly, so Translator must be set before this is read; Translate, by
        /// contrast, falls back to the key.
        /// </summary>
        public string MaxLenghtStringFormatted => string.Format(Translator("CODE_GENERATOR_MINIMUM"), MaxLength);

        [Bindable(true)] public static readonly DependencyProperty GeneratorCharactersProperty = DependencyProperty.Register(nameof(GeneratorCharacters), typeof(string), typeof(CustomCodeGeneratorNeo));

        #endregion

        #region private

        /// <summary>
        /// True only while PasswordChanged is writing the PasswordBox content into GeneratorText.
        /// The change callback checks it so it does not copy the same text straight back into the
        /// PasswordBox.
        /// </summary>
        private bool PasswordEventSource = false;
        private static readonly DependencyProperty CrackTimeProperty = DependencyProperty.Register(nameof(CrackTime), typeof(string), typeof(CustomCodeGeneratorNeo));
        /// <summary>
        /// Strength on a 0 to 100 scale for the progress bar, derived from the zxcvbn score in the
        /// change callback.
        /// </summary>
        private static readonly DependencyProperty CrackScoreProperty = DependencyProperty.Register(nameof(CrackScore), typeof(int), typeof(CustomCodeGeneratorNeo));

        internal string CrackTime
        {
            get => (string)GetValue(CrackTimeProperty);
            set => SetValue(CrackTimeProperty, value);
        }

        private int CrackScore
        {
            get => (int)GetValue(CrackScoreProperty);
            set => SetValue(CrackScoreProperty, value);
        }


        [Bindable(true)] public static readonly DependencyProperty InfoTitleProperty = DependencyProperty.Register(nameof(InfoTitle), typeof(string), typeof(CustomCodeGeneratorNeo));

        [Bindable(true)] public static readonly DependencyProperty InfoCommentsProperty = DependencyProperty.Register(nameof(InfoComments), typeof(ObservableCollection<InfoCommentNeo>), typeof(CustomCodeGeneratorNeo));
        internal int GeneratorTextLength
        {
            get => (int)GetValue(GeneratorTextLengthProperty);
            set => SetValue(GeneratorTextLengthProperty, value);
        }

        #endregion

        #endregion

        #region construction

        public CustomCodeGeneratorNeo()
        {
            InitializeComponent();
        }

        #region accessors

        public Func<string, string> Translator
        {
            get => (Func<string, string>)GetValue(TranslatorProperty);
            set => SetValue(TranslatorProperty, value);
        }

        public string GeneratorText
        {
            get => (string)GetValue(GeneratorTextProperty);
            set => SetValue(GeneratorTextProperty, value);
        }

        public bool ErrorFeedback
        {
            get => (bool)GetValue(ErrorFeedbackProperty);
            set => SetValue(ErrorFeedbackProperty, value);
        }
        public string ErrorText
        {
            get => (string)GetValue(ErrorTextProperty);
            set => SetValue(ErrorTextProperty, value);
        }

        public bool IsPassword
        {
            get => (bool)GetValue(IsPasswordProperty);
            set => SetValue(IsPasswordProperty, value);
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

        public string InfoTitle
        {
            get => (string)GetValue(InfoTitleProperty);
            set => SetValue(InfoTitleProperty, value);
        }
        public ObservableCollection<InfoCommentNeo> InfoComments
        {
            get => (ObservableCollection<InfoCommentNeo>)GetValue(InfoCommentsProperty);
            set => SetValue(InfoCommentsProperty, value);
        }

        #endregion

        #endregion

        #region eventhandling

        #region native events

        /// <summary>
        /// IsPassword is read only here, so changing it after loading does not swap the boxes. Both
        /// boxes share grid column 0; the unused one is Hidden rather than Collapsed, so it keeps
        /// its layout space. The strength bar is Collapsed in plain code mode.
        /// </summary>
        private void UserControlLoaded(object sender, RoutedEventArgs e)
        {
            if (IsPassword)
            {
                CodeBox.Visibility = Visibility.Hidden;
                PasswordBox.Visibility = Visibility.Visible;
                PasswordStrengthBar.Visibility = Visibility.Visible;
            }
            else
            {
                CodeBox.Visibility = Visibility.Visible;
                PasswordBox.Visibility = Visibility.Hidden;
                PasswordStrengthBar.Visibility = Visibility.Collapsed;
            }
        }
        private static void OnGeneratorTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            //get self-reference
            if (d is CustomCodeGeneratorNeo Self)
            {
                // Captured on the UI thread because dependency properties cannot be read from the
                // worker thread. The same captured string is later used for the length, so the
                // length always matches the text that was scored.
                string TextToEvaluate = Self.GeneratorText;
                // Null arises only when GeneratorText is set to null explicitly. In that case the
                // previous score, time and length stay as they were.
                if (TextToEvaluate == null)
                {
                    return;
                }

                // A change that did not come from a shield button, such as typing, clears the
                // level selection. During a shield click ShieldSource is true, so the clicked
                // level stays checked.
                if (!Self.PopupContainer.ShieldSource)
                {
                    Self.PopupContainer.UncheckAll();
                }

                //get language
                var Language = Zxcvbn.Translation.English;
                // Picks the zxcvbn message language from the UI culture of the current thread,
                // read here on the UI thread. Any language other than de or fr keeps English (the
                // zxcvbn-core package has no Spanish texts).
                switch (Thread.CurrentThread.CurrentUICulture.TwoLetterISOLanguageName)
                {
                    case "de": Language = Zxcvbn.Translation.German; break;
                    case "fr": Language = Zxcvbn.Translation.France; break;
                }

                //launch anonymous method delegate asynchron
                System.Threading.Tasks.Task.Run(() =>
                {
                    //evaluate password
                    Zxcvbn.Zxcvbn zxcvbn = new Zxcvbn.Zxcvbn(Language);
                    Zxcvbn.Result evaluation = zxcvbn.EvaluatePassword(TextToEvaluate, null);

                    //push back to main thread
                    Self.Dispatcher.Invoke(() =>
                    {
                        // An evaluation for text that has since changed is discarded.
                        if (!string.Equals(TextToEvaluate, Self.GeneratorText, StringComparison.Ordinal))
                        {
                            return;
                        }
                        // zxcvbn scores run from 0 to 4, so the bar gets 0, 25, 50, 75 or 100; a
                        // score of 3 gives 300 / 4 = 75. Multiplying before dividing matters:
                        // dividing first would give 3 / 4 = 0 in integer arithmetic.
                        Self.CrackScore = (evaluation.Score * 100) / 4;
                        Self.CrackTime = evaluation.CrackTimeDisplay;
                        Self.GeneratorTextLength = TextToEvaluate.Length;
                    });
                });

                //sync password if it is a password
                if (Self.IsPassword && !Self.PasswordEventSource)
                {
                    // Keeps the masked box showing text that arrived from the popup or a binding.
                    // It is skipped while PasswordChanged is the source, because the box already
                    // holds that text.
                    Self.PasswordBox.Password = Self.GeneratorText;
                }
            }
        }

        #endregion

        #region implicit translator

        /// <summary>
        /// Returns a translation from this controls ITranslatable resources
        /// </summary>
        /// <param name="Key">string to translate</param>
        /// <returns>The translated string</returns>
        public string Translate(string Key)
        {
            // Without a Translator the key itself comes back unchanged.
            return Translator == null ? Key : Translator(Key);
        }

        #endregion

        #region PasswordBoxEvents

        private void PasswordChanged(object sender, RoutedEventArgs e)
        {
            PasswordEventSource = true;
            // PasswordBox has no MaxLength, so text longer than MaxLength is cut here and written
            // back to the box. With the default of 127, pasting 130 characters keeps the first
            // 127.
            string EvaluatedValue = PasswordBox.Password;

            //PasswordBox does not support maxlength property so do the truncation manually
            if (EvaluatedValue.Length > MaxLength)
            {
                EvaluatedValue = EvaluatedValue.Substring(0, MaxLength);
                PasswordBox.Password = EvaluatedValue;
            }

            // Setting GeneratorText runs the change callback synchronously, so the flag must stay
            // true through this line and is cleared only afterwards.
            GeneratorText = EvaluatedValue;
            PasswordEventSource = false;
        }

        #endregion

        private void AutomaticGeneratorClick(object sender, RoutedEventArgs e)
        {
            // Opens the generator popup and passes it the element that currently has keyboard
            // focus, so closing the popup can return focus there.
            Popup.IsOpen = true;
            PopupContainer.StealFocus(Keyboard.FocusedElement);
        }

        #endregion
    }
}
