/*
 * Message dialog content with a title, a message, up to three buttons, an optional icon from the
 * assembly's resource images and an optional "don't show again" check box. A button press writes
 * the check box state into the caller's PrimitiveWrapper and then completes the shared
 * TaskCompletionSource with that button's result. The flag is therefore set before anyone awaiting
 * the task resumes.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;

namespace Alvavex.UI.Neo
{
	public partial class DialogOverlayMessage : UserControl
	{
		/// <summary>
		/// Uses the same LCID lookup as the dialog titles, falling back to the English text when
		/// the current culture is not in the table.
		/// </summary>
		private static string GetDontShowAgainLocalization()
		{
			if (DontShowAgainLocalization.TryGetValue(Thread.CurrentThread.CurrentCulture.LCID, out string Translation))
				return Translation;

			return "Don't show again.";
		}

		private static Dictionary<int, string> DontShowAgainLocalization = new Dictionary<int, string>()
		{
			{ 1031, "Nicht mehr anzeigen." },
			{ 1034, "No mostrarlo de nuevo." },
			{ 1041, "二度と表示しない。" },
			{ 1049, "Больше не показывать это сообщение." }, 
			{ 1046, "Não mostrar novamente." },
			{ 2070, "Não mostrar novamente." }
		};

		private TaskCompletionSource<DialogOverlayResult> TaskCompletion;
		private PrimitiveWrapper<bool> DontShowAgain;

		public DialogOverlayMessage(TaskCompletionSource<DialogOverlayResult> TaskCompletion, string Title, string Message, string Button1, string Button2, string Button3, DialogOverlayImage Image, PrimitiveWrapper<bool> DontShowAgain)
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

			// Images load from pack URIs relative to the PellaNor assembly's resources;
			// DialogOverlayImage.None and any unlisted value leave MessageImage as the markup
			// declares it.
			switch (Image)
			{
				case DialogOverlayImage.Information:
					this.MessageImage.Source = new BitmapImage(new Uri(@"/PellaNor;component/Images/Information.png", System.UriKind.Relative));
					this.MessageImage.Visibility = Visibility.Visible;
					break;

				case DialogOverlayImage.DocumentWarning:
					this.MessageImage.Source = new BitmapImage(new Uri(@"/PellaNor;component/Images/DocumentWarning.png", System.UriKind.Relative));
					this.MessageImage.Visibility = Visibility.Visible;
					break;

				case DialogOverlayImage.Warning:
					this.MessageImage.Source = new BitmapImage(new Uri(@"/PellaNor;component/Images/Warning.png", System.UriKind.Relative));
					this.MessageImage.Visibility = Visibility.Visible;
					break;

				case DialogOverlayImage.Error:
					this.MessageImage.Source = new BitmapImage(new Uri(@"/PellaNor;component/Images/Error.png", System.UriKind.Relative));
					this.MessageImage.Visibility = Visibility.Visible;
					break;
			}

			// With a null wrapper the check box stays as declared in markup and the button
			// handlers skip writing the flag. Otherwise the wrapper is reset to false on show, so
			// it reads false until a button stores the check box state.
			if (DontShowAgain != null)
			{
				this.DontShowAgain = DontShowAgain;
				this.DontShowAgainOptionText.Text = GetDontShowAgainLocalization();
				this.DontShowAgainOption.IsEnabled = true;
				this.DontShowAgainOption.Visibility = Visibility.Visible;
				this.DontShowAgain.Value = false; // Just to be sure.
			}
		}

		private void Button1Click(object sender, RoutedEventArgs e)
		{
			if (this.DontShowAgain != null)
				this.DontShowAgain.Value = this.DontShowAgainOption.IsChecked == true ? true : false;

			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button1);
		}

		private void Button2Click(object sender, RoutedEventArgs e)
		{
			if (this.DontShowAgain != null)
				this.DontShowAgain.Value = this.DontShowAgainOption.IsChecked == true ? true : false;

			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button2);
		}

		private void Button3Click(object sender, RoutedEventArgs e)
		{
			if (this.DontShowAgain != null)
				this.DontShowAgain.Value = this.DontShowAgainOption.IsChecked == true ? true : false;

			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button3);
		}

		private void DialogLoaded(object sender, RoutedEventArgs e)
		{
			// Focus starts on Button1, so keyboard users can act on the first choice at once.
			Keyboard.Focus(this.DialogButton1);
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new OverlayAutomationPeer(this);
		}
	}
}
