/*
 * Password prompt for DialogOverlay.ShowPasswordInput, the masked twin of DialogOverlayInput: a
 * button press copies the password box and completes the shared TaskCompletionSource.
 */
using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Alvavex.UI.Neo
{
	public partial class DialogOverlayPasswordInput : UserControl
	{
		private TaskCompletionSource<DialogOverlayResult> TaskCompletion;
		private string Password;

		public DialogOverlayPasswordInput(TaskCompletionSource<DialogOverlayResult> TaskCompletion, string Title, string Message, string Button1, string Button2, string Button3)
		{
			InitializeComponent();

			this.TaskCompletion = TaskCompletion;

			this.DialogTitle.Text = Title;
			this.DialogMessage.Text = Message;
			this.DialogButton1.Content = Button1;
			this.DialogButton2.Content = Button2;
			this.DialogButton3.Content = Button3;

			if (String.IsNullOrEmpty(Button2))
				this.DialogButton2.Visibility = Visibility.Collapsed;

			if (String.IsNullOrEmpty(Button3))
				this.DialogButton3.Visibility = Visibility.Collapsed;
		}

		public string GetPassword()
		{
			return this.Password;
		}

		private void Complete(DialogOverlayResult Result)
		{
			this.Password = this.DialogInput.Password;
			this.TaskCompletion.TrySetResult(Result);
		}

		private void Button1Click(object sender, RoutedEventArgs e) => Complete(DialogOverlayResult.Button1);

		private void Button2Click(object sender, RoutedEventArgs e) => Complete(DialogOverlayResult.Button2);

		private void Button3Click(object sender, RoutedEventArgs e) => Complete(DialogOverlayResult.Button3);

		private void DialogLoaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(this.DialogInput);
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new OverlayAutomationPeer(this);
		}
	}
}
