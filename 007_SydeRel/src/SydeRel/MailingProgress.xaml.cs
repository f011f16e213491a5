/*
 * Simple progress dialog for a mailing run. SetProgress updates the bar from the caller, and
 * Cancel simply closes the window. WindowClosed lets the caller find out that the user closed or
 * cancelled it.
 */
using System;
using System.ComponentModel;
using System.Resources;

using System.Windows;
using System.Windows.Controls;
using AddinRibbon;
using AddinRibbon.Utils;

namespace SydeRel
{
	/// <summary>
	/// Interaction logic for MailingProgress.xaml
	/// </summary>
	public partial class MailingProgress : Window
	{
		public MailingProgress(ResourceManager Manager)
		{
			this.InitializeComponent();
			this.Title = Manager.GetString("MailingProgressTitle");
			this.ButtonCancel.Content = Manager.GetString("MailingProgressCancel");
		}

		public Boolean WindowClosed { get; internal set; } = false;

		void WindowSourceInitialized(object sender, EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		public void SetProgress(Int32 CurrentStep, Int32 MaxStep)
		{
			// Maximum is set before Value because ProgressBar clamps Value to the current Maximum;
			// reversing the order could cut the step short.
			this.ProgressBar.Maximum = MaxStep;
			this.ProgressBar.Value = CurrentStep;
			this.ProgressBarStep.Visibility = Visibility.Visible;
		}

		void CancelClick(object sender, RoutedEventArgs e)
		{
			Close();
		}

		void WindowClosing(object sender, CancelEventArgs e)
		{
			WindowClosed = true;
		}
	}
}
