/*
 * Edit panel for a short description. The text box works on a copy of Description taken when the
 * control loads, and only Set or Clear write back before calling CloseAction. A label below counts
 * the characters left against the box's MaxLength.
 */
using FensaTo.UI;
using FensaTo.UI.Localization;
using System;
using System.Windows;
using System.Windows.Controls;
using System.ComponentModel;

namespace FensaTo.UI.GridSettings
{
	public partial class DescriptionGrid : UserControl
	{
		[Bindable(true)]
		public static readonly DependencyProperty DescriptionProperty = DependencyProperty.Register(
			nameof(Description),
			typeof(String),
			typeof(DescriptionGrid)
		);

		[Bindable(true)]
		public static readonly DependencyProperty CloseActionProperty = DependencyProperty.Register(
			Strings.CloseAction,
			typeof(Action),
			typeof(DescriptionGrid)
		);

		[Bindable(true)]
		public static readonly DependencyProperty IsSingleProperty = DependencyProperty.Register(
			Strings.IsSingle,
			typeof(Boolean),
			typeof(DescriptionGrid),
			new PropertyMetadata(false)
		);

		public String Description
		{
			get => (String)GetValue(DescriptionProperty);
			set => SetValue(DescriptionProperty, value);
		}

		public Action CloseAction
		{
			get => (Action)GetValue(CloseActionProperty);
			set => SetValue(CloseActionProperty, value);
		}

		public Boolean IsSingle
		{
			get => (Boolean)GetValue(IsSingleProperty);
			set => SetValue(IsSingleProperty, value);
		}

		public DescriptionGrid()
		{
			InitializeComponent();

			// Unloading also invokes CloseAction, so the owner is told even when the panel goes
			// away without Set or Clear.
			Unloaded += (S, E) =>
			{
				CloseAction?.Invoke();
			};
		}

		private void ClearClick(Object sender, RoutedEventArgs e)
		{
			Description = Strings.Empty;
			// The box is not bound to Description, so both are cleared; changing the text also
			// refreshes the counter.
			DescriptionTextBox.Text = Strings.Empty;
			CloseAction?.Invoke();
		}

		private void SetClick(Object sender, RoutedEventArgs e)
		{
			Description = DescriptionTextBox.Text;
			CloseAction?.Invoke();
		}

		private void UserControlLoaded(Object sender, RoutedEventArgs e)
		{
			DescriptionTextBox.Text = Description;
			// The caret goes to the end so typing continues after the existing text.
			DescriptionTextBox.CaretIndex = DescriptionTextBox.Text.Length;
		}

		private void UserDescriptionTextChanged(Object sender, TextChangedEventArgs e)
		{
			Int32 CharactersLeft = DescriptionTextBox.MaxLength - DescriptionTextBox.Text.Length;
			// Exactly one left uses the key without Strings.Characters. With MaxLength 200 and 195
			// typed, the count is 5 and the localization key is Strings.Remaining +
			// Strings.Characters + Strings.LowercaseL.
			String Suffix = CharactersLeft == 1 ? Strings.Empty : Strings.Characters;
			TextBoxDescriptionRemainingChars.Content = CharactersLeft.ToString() + Strings.Space + UI.Localization.Manager.Instance.GetLocalizedString(Strings.Remaining + Suffix + Strings.LowercaseL);
		}
	}
}
