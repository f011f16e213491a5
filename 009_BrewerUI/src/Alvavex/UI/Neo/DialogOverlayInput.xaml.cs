/*
 * Single-line text prompt. A button press copies the text box into a field and then completes the
 * shared TaskCompletionSource, so GetText, read after completion, returns the text as it stood at
 * that press.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Alvavex.UI.Neo
{
	public partial class DialogOverlayInput : UserControl
	{
		private TaskCompletionSource<DialogOverlayResult> TaskCompletion;
		/// <summary>
		/// Stays null until a button is pressed; later edits in DialogInput do not change it.
		/// </summary>
		private string Text;

		public DialogOverlayInput(TaskCompletionSource<DialogOverlayResult> TaskCompletion, string Title, string Message, string DefaultText, string Button1, string Button2, string Button3)
		{
			InitializeComponent();

			this.TaskCompletion = TaskCompletion;

			this.DialogTitle.Text = Title;
			this.DialogMessage.Text = Message;
			this.DialogInput.Text = DefaultText;
			this.DialogButton1.Content = Button1;
			this.DialogButton2.Content = Button2;
			this.DialogButton3.Content = Button3;

			if (String.IsNullOrEmpty(Button2))
				this.DialogButton2.Visibility = Visibility.Collapsed;

			if (String.IsNullOrEmpty(Button3))
				this.DialogButton3.Visibility = Visibility.Collapsed;
		}

		public string GetText()
		{
			return this.Text;
		}

		private void Button1Click(object sender, RoutedEventArgs e)
		{
			// Copied before TrySetResult so the text is already in place when continuations
			// waiting on the task run.
			this.Text = this.DialogInput.Text;
			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button1);
		}

		private void Button2Click(object sender, RoutedEventArgs e)
		{
			this.Text = this.DialogInput.Text;
			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button2);
		}

		private void Button3Click(object sender, RoutedEventArgs e)
		{
			this.Text = this.DialogInput.Text;
			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button3);
		}

		private void DialogLoaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(this.DialogInput);
		}

		private void InputPreviewKeyDown(object sender, KeyEventArgs e)
		{
			// Enter is consumed and moves focus to Button1 rather than pressing it, and marking it
			// handled keeps the text box from acting on the key.
			if (e.Key == Key.Return)
			{
				e.Handled = true;
				Keyboard.Focus(this.DialogButton1);
			}
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new OverlayAutomationPeer(this);
		}
	}
}
