/*
 * Container for every overlay dialog: the OverlayContent dependency property holds the UserControl
 * shown inside it, and because it is a dependency property it can be bound from markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Alvavex.UI.Neo
{
	/// <summary>
	/// Interaction logic for DialogOverlayBase.xaml
	/// </summary>
	public partial class DialogOverlayBase : UserControl
	{
		public DialogOverlayBase()
		{
			InitializeComponent();
		}

		[System.ComponentModel.Bindable(true)]
		public static readonly DependencyProperty OverlayContentProperty = DependencyProperty.Register(nameof(OverlayContent), typeof(UserControl), typeof(DialogOverlayBase));
		public UserControl OverlayContent
		{
			get { return (UserControl)GetValue(OverlayContentProperty); }
			set { SetValue(OverlayContentProperty, value); }
		}
	}
}
