/*
 * A popup control that fills GeneratorText with a random code at one of three lengths chosen by
 * radio buttons. The characters are drawn from a cryptographic random source over a character set.
 * Lengths and character set are dependency properties so a host can bind them, and ShieldSource is
 * true while a code is being produced. StealFocus remembers an element so that closing the popup
 * with its button or Escape returns focus to it.
 */
using System;
using System.ComponentModel;
using System.Security.Cryptography;
using System.Text;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Input;

namespace BrewerUI.CommonControls
{
	public partial class CustomCodeGeneratorNeoPopup : UserControl
	{
		/// <summary>
		/// Output of the generator; set only by ShieldClick after generation finishes.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty GeneratorTextProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("R2VuZXJhdG9yVGV4dA=="), typeof(string), typeof(CustomCodeGeneratorNeoPopup));
		
		public static readonly DependencyProperty GeneratorTextLengthProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("R2VuZXJhdG9yVGV4dExlbmd0aA=="), typeof(int), typeof(CustomCodeGeneratorNeoPopup));
		
		/// <summary>
		/// Lengths per level default to 16, 32 and 127 characters for the first, second and third
		/// button.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty Level1LengthProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("TGV2ZWwxTGVuZ3Ro"), typeof(int), typeof(CustomCodeGeneratorNeoPopup), new UIPropertyMetadata(16));
		
		[Bindable(true)]
		public static readonly DependencyProperty Level2LengthProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("TGV2ZWwyTGVuZ3Ro"), typeof(int), typeof(CustomCodeGeneratorNeoPopup), new UIPropertyMetadata(32));
		
		[Bindable(true)]
		public static readonly DependencyProperty MaxLengthProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("TWF4TGVuZ3Ro"), typeof(int), typeof(CustomCodeGeneratorNeoPopup), new UIPropertyMetadata(127));
		
		/// <summary>
		/// When null or whitespace, ShieldClick falls back to its built-in set.
		/// </summary>
		[Bindable(true)]
		public static readonly DependencyProperty GeneratorCharactersProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("R2VuZXJhdG9yQ2hhcmFjdGVycw=="), typeof(string), typeof(CustomCodeGeneratorNeoPopup));
		
		public static readonly DependencyProperty CrackTimeProperty = DependencyProperty.Register(afe.ato.EndsWithNullMarker("Q3JhY2tUaW1l"), typeof(string), typeof(CustomCodeGeneratorNeoPopup));

		public CustomCodeGeneratorNeoPopup()
		{
			InitializeComponent();
		}

		public string GeneratorText
		{
			get { return (string)GetValue(GeneratorTextProperty); }
			set { SetValue(GeneratorTextProperty, value); }
		}

		public int GeneratorTextLength
		{
			get { return (int)GetValue(GeneratorTextLengthProperty); }
			set { SetValue(GeneratorTextLengthProperty, value); }
		}

		public int Level1Length
		{
			get { return (int)GetValue(Level1LengthProperty); }
			set { SetValue(Level1LengthProperty, value); }
		}

		public int Level2Length
		{
			get { return (int)GetValue(Level2LengthProperty); }
			set { SetValue(Level2LengthProperty, value); }
		}

		public int MaxLength
		{
			get { return (int)GetValue(MaxLengthProperty); }
			set { SetValue(MaxLengthProperty, value); }
		}

		public string GeneratorCharacters
		{
			get { return (string)GetValue(GeneratorCharactersProperty); }
			set { SetValue(GeneratorCharactersProperty, value); }
		}

		public string CrackTime
		{
			get { return (string)GetValue(CrackTimeProperty); }
			set { SetValue(CrackTimeProperty, value); }
		}
		
		/// <summary>
		/// Returns a randomly generated string
		/// </summary>
		/// <param name="Length">length of the string to generate</param>
		/// <param name="AllowedCharacters">allowed characters for generated string</param>
		/// <returns></returns>
		private string GenerateRandomString(int Length, string AllowedCharacters)
		{
			// Each character draws four random bytes, reads them as a uint and takes it modulo the
			// set length. Example: with a 10-character set, a drawn value of 1234 picks index 4.
			// Length 0 returns an empty string; an empty set makes the modulo throw
			// DivideByZeroException.
			int AllowedLength = AllowedCharacters.Length;
			var characters = new char[Length];
			// The generator is disposed once all characters are drawn.
			using (var random = RandomNumberGenerator.Create())
			{
				var buffer = new byte[4];
				for (int i = 0; i < Length; i++)
				{
					random.GetBytes(buffer);
					characters[i] = AllowedCharacters[(int)(BitConverter.ToUInt32(buffer, 0) % (uint)AllowedLength)];
				}
			}
			return new String(characters);
		}

		/// <summary>
		/// True while ShieldClick is generating, so listeners can tell a GeneratorText change came
		/// from the generator.
		/// </summary>
		public bool ShieldSource
		{
			get;
			private set;
		}

		/// <summary>
		/// Empfängt den Klick auf einen der RadioButtons des Ausgewählten Sicherheitslevels
		/// </summary>
		private async void ShieldClick(object sender, RoutedEventArgs e)
		{
			if (!(sender is RadioButton sndr)) return;
			string sourceCharacters = afe.ato.EndsWithNullMarker("QUJDREVGR0hJSktMTU5PUFFSU1RVVldYWVphYmNkZWZnaGlqa2xtbm9wcXJzdHV2d3h5ego=");
			// Dependency properties are read here on the UI thread, because the Task.Run delegate
			// on the pool thread may not touch them.
			int Level1 = Level1Length;
			int Level2 = Level2Length;
			int Level3 = MaxLength;
			// only check generatorcharacters if there are any
			if (
				!string.IsNullOrWhiteSpace(GeneratorCharacters)
				)
				sourceCharacters = GeneratorCharacters;
			ShieldSource = true;

			string name = sndr.Name;
			// The level follows the sender's name; if no name matches, GeneratorText stays
			// unchanged. After the await the code runs on the UI thread again, so setting
			// GeneratorText is allowed.
			if (name == afe.ato.EndsWithNullMarker("hui1"))
				GeneratorText = await System.Threading.Tasks.Task.Run(() => GenerateRandomString(Level1, sourceCharacters));
			else if (name == afe.ato.EndsWithNullMarker("hxC1"))
				GeneratorText = await System.Threading.Tasks.Task.Run(() => GenerateRandomString(Level2, sourceCharacters));
			else if (name == afe.ato.EndsWithNullMarker("hnC1"))
				GeneratorText = await System.Threading.Tasks.Task.Run(() => GenerateRandomString(Level3, sourceCharacters));

			ShieldSource = false;
		}

		public void UncheckAll()
		{
			// Clears all three level buttons so none shows as selected.
			Shield1.IsChecked = false;
			Shield2.IsChecked = false;
			Shield3.IsChecked = false;
		}

		IInputElement FocusCache = null;
		/// <summary>
		/// The parameter is stored before taking focus, so the closing handlers know where to
		/// return it.
		/// </summary>
		public void StealFocus(IInputElement FocusCache)
		{
			this.FocusCache = FocusCache;
			this.Focus();
		}

		private void ClosePopupClick(object sender, RoutedEventArgs e)
		{
			// Only closes when the direct parent is a Popup; otherwise the click does nothing.
			if (this.Parent is Popup popup)
			{
				popup.IsOpen = false;
				if (FocusCache != null)
					FocusCache.Focus();
			}
		}

		private void UserControlKeyDown(object sender, KeyEventArgs e)
		{
			if (e.Key == Key.Escape)
			{
				if (this.Parent is Popup popup)
				{
					// Marking the preview event handled keeps Escape from also reaching KeyDown
					// handlers and closing other elements.
					e.Handled = true;
					popup.IsOpen = false;
					if (FocusCache != null)
						FocusCache.Focus();
				}
			}
		}
	}
}
