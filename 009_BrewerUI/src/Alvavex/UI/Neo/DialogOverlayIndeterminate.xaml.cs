/*
 * Message-only content for the busy overlay; it has no buttons or completion source and is removed
 * from outside by the cancellation path in DialogOverlay.
 */
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace Alvavex.UI.Neo
{
	/// <summary>
	/// Interaction logic for DialogOverlayIndeterminate.xaml
	/// </summary>
	public partial class DialogOverlayIndeterminate : UserControl
	{
		public DialogOverlayIndeterminate(string Message)
		{
			InitializeComponent();
			this.DialogMessage.Text = Message;
		}

		protected override AutomationPeer OnCreateAutomationPeer()
		{
			return new OverlayAutomationPeer(this);
		}
	}
}
