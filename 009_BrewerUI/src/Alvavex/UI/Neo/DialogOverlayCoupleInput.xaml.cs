/*
 * Two-field text prompt whose fields bind to its own Input1 and Input2 properties, because the
 * control is its own DataContext. Each button completes the shared TaskCompletionSource with its
 * result, and the caller then reads both values through GetTexts.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Input;

namespace Alvavex.UI.Neo
{
	public partial class DialogOverlayCoupleInput : UserControl, INotifyPropertyChanged
	{
		private TaskCompletionSource<DialogOverlayResult> TaskCompletion;
		private string input1_ = "";
		private string input2_ = "";

		public DialogOverlayCoupleInput(TaskCompletionSource<DialogOverlayResult> TaskCompletion, string Title, string Message, IEnumerable<OverlayTextInput> Inputs, string Button1, string Button2, string Button3)
		{
			InitializeComponent();

			this.TaskCompletion = TaskCompletion;

			this.DialogTitle.Text = Title;
			this.DialogMessage.Text = Message;

			if (String.IsNullOrEmpty(Message))
				this.DialogMessage.Visibility = Visibility.Collapsed;

			// Only the first two entries of Inputs are used: fewer than two makes ElementAt throw,
			// and any extra entries are ignored. Each entry's Input becomes the starting value of
			// its field.
			this.InputName1.Text = Inputs.ElementAt(0).Label;
			this.Input1 = Inputs.ElementAt(0).Input;

			this.InputName2.Text = Inputs.ElementAt(1).Label;
			this.Input2 = Inputs.ElementAt(1).Input;

			this.DialogButton1TB.Text = Button1;
			this.DialogButton2TB.Text = Button2;
			this.DialogButton3TB.Text = Button3;

			// A null or empty label hides that button, so a one-button dialog passes only Button1.
			if (String.IsNullOrEmpty(Button2))
				this.DialogButton2.Visibility = Visibility.Collapsed;

			if (String.IsNullOrEmpty(Button3))
				this.DialogButton3.Visibility = Visibility.Collapsed;

			// Set last, so bindings pick up Input1 and Input2 after they already hold their
			// starting values.
			DataContext = this;
		}


		public string Input1
		{
			get
			{
				return this.input1_;
			}
			set
			{
				// Raising PropertyChanged keeps bound controls in step when the value is set from
				// code.
				this.input1_ = value;
				OnPropertyChanged("Input1");
			}
		}


		public string Input2
		{
			get
			{
				return this.input2_;
			}
			set
			{
				this.input2_ = value;
				OnPropertyChanged("Input2");
			}
		}


		public List<string> GetTexts()
		{
			return new List<string> { Input1, Input2 };
		}

		private void Button1Click(object sender, RoutedEventArgs e)
		{
			// TrySetResult lets only the first press count; later clicks on any button change
			// nothing.
			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button1);
		}

		private void Button2Click(object sender, RoutedEventArgs e)
		{
			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button2);
		}

		private void Button3Click(object sender, RoutedEventArgs e)
		{
			this.TaskCompletion.TrySetResult(DialogOverlayResult.Button3);
		}

		private void DialogLoaded(object sender, RoutedEventArgs e)
		{
			Keyboard.Focus(this.InputBox1);
		}

		public event PropertyChangedEventHandler PropertyChanged;
		internal virtual void OnPropertyChanged([CallerMemberName] string propertyName = null)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(propertyName));
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new OverlayAutomationPeer(this);
		}
	}
}
