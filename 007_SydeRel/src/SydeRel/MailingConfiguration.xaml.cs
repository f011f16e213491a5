/*
 * Dialog in which the user chooses which letters a mailing sends: all of them, the current one, or
 * a From–To range. It exposes the choice through Start and End, and Canceled and WindowClosed tell
 * the caller how the dialog ended. The two text boxes accept only integers, whether typed or
 * pasted, and the OK handler clamps the range to 1..Max.
 */
using System;
using System.ComponentModel;
using System.Resources;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AddinRibbon;
using AddinRibbon.Utils;

namespace SydeRel
{
	/// <summary>
	/// Interaction logic for MailingConfiguration.xaml
	/// </summary>
	public partial class MailingConfiguration : Window
	{
        public Int32 Start { get; internal set; } = 1;
        public Int32 End { get; internal set; } = 1;

        private bool OKPressed = false;
        private Int32 CurrentLetter;

		public MailingConfiguration(ResourceManager Manager, Int32 Active, Int32 Max)
		{
            // End starts at Max and Start at 1, so choosing "All" leaves the range 1..Max. OKClick
            // also uses this initial End as the upper clamp.
            this.End = Max;
            this.CurrentLetter = Active;

			this.InitializeComponent();

			this.All.Content = Manager.GetString("MailingConfigurationAll");
			this.Current.Content = Manager.GetString("MailingConfigurationCurrent");

			this.FromLabel.Text = Manager.GetString("MailingConfigurationFrom");
			this.ToLabel.Text = Manager.GetString("MailingConfigurationTo");

			this.Title = Manager.GetString("RibbonMailingSendLetter");

			this.ButtonCancel.Content = Manager.GetString("MailingProgressCancel");

			this.FromText.Text = "1";
			this.ToText.Text = Max.ToString();
		}
        public Boolean WindowClosed { get; internal set; } = false;
        public Boolean Canceled { get; internal set; } = false;

		void WindowSourceInitialized(object sender, EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		void CancelClick(object sender, RoutedEventArgs e)
		{
			Canceled = true;
			Close();
		}

		void OKClick(object sender, RoutedEventArgs e)
		{
			OKPressed = true;
			if (Range.IsChecked == true)
			{
				Boolean Recheck = false;
				Int32 CheckStart;
				Int32 CheckEnd;
				// Text that will not parse becomes an out-of-range sentinel, so the clamping below
				// replaces it: -1 becomes 1, and Int32.MaxValue becomes End.
				if (!Int32.TryParse(this.FromText.Text, out CheckStart))
				{
					CheckStart = -1;
				}
				if (!Int32.TryParse(this.ToText.Text, out CheckEnd))
				{
					CheckEnd = Int32.MaxValue;
				}

				// Example with Max 20, From "0" and To "99": Start becomes 1 and End becomes 20.
				// Both boxes are rewritten to show the corrected values, and Recheck is set.
				if (CheckStart < 1 || CheckStart > End)
				{
					CheckStart = 1;
					this.FromText.Text = "1";
					Recheck = true;
				}
				if (CheckEnd > End)
				{
					CheckEnd = End;
					this.ToText.Text = End.ToString();
					Recheck = true;
				}

                Start = CheckStart;
                End = CheckEnd;
                if (Recheck)
                {
                    // Wait a little bit
                    Task.Run(new Action(() => { Thread.Sleep(500); this.Dispatcher.Invoke(new Action(() => this.Close())); }));
                    return;
                }
            }
			else if (Current.IsChecked == true)
			{
				Start = this.CurrentLetter;
				End = this.CurrentLetter;
			}

			Close();
		}

		void WindowClosing(object sender, CancelEventArgs e)
		{
			WindowClosed = true;
			// Closing by any path other than OK, such as the title-bar button, counts as
			// cancelled. A delayed close after clamping still counts as accepted because OKPressed
			// was already set.
			if(OKPressed==false)
			{
				this.Canceled = true;
			}
		}

		void PreviewNumericInput(object sender, TextCompositionEventArgs e)
		{
			Int32 nonused;
			// Typed text that does not parse as an Int32 is swallowed, so letters, and a lone
			// minus sign, never reach the box.
			e.Handled = !Int32.TryParse(e.Text, out nonused);
		}

		void FocusRange(object sender, RoutedEventArgs e)
		{
			// Selecting Range here means that numbers the user edits are the ones OKClick reads.
			Range.IsChecked = true;
		}

		void TextBoxPasting(object sender, DataObjectPastingEventArgs e)
		{
			if (e.DataObject.GetDataPresent(typeof(System.String)))
			{
				Int32 nonused;
				String text = (String)e.DataObject.GetData(typeof(System.String));
				if (Int32.TryParse(text, out nonused))
				{
					return;
				}
			}

			// Pastes that are not strings, or that do not parse as a whole integer, are cancelled.
			e.CancelCommand();
		}
	}
}
