/*
 * Steps through a list of wizard pages with Back and Next, then offers to apply the actions of
 * completed pages when the window closes. The window is its own DataContext, and changes to
 * CurrentPage are announced through PropertyChanged so the bound ContentControl shows the new
 * page. PageIndex moves between 0 and Pages.Count - 1. Reaching the last page turns Next into
 * Finish, which sets OKPressed before closing.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Resources;
using System.Windows;
using System.Windows.Controls;
using Microsoft.Win32;
using AddinRibbon.Utils;

namespace AddinRibbon
{
	public partial class UAWizard : INotifyPropertyChanged
	{
		public event PropertyChangedEventHandler PropertyChanged;

		private bool OKPressed = false;
		private int PageIndex = 0;
		/// <summary>
		/// Holds the page count, not the last index, so comparisons use PageIndex + 1.
		/// </summary>
		private readonly int PageIndexMax;
		private List<UAWizardPage> Pages;
		private string NextText;
		private string FinishText;
		private ResourceManager Manager;

		public UAWizard(ResourceManager Manager, List<UAWizardPage> Pages)
		{
			// An empty page list is rejected, since Pages[0] below needs at least one page.
			if (Pages.Count == 0)
			{
				throw new ExceptionLog(@"Cannot execute UAWizard without wizard pages");
			}
			DataContext = this;
			this.Manager = Manager;
			this.Pages = Pages;
			PageIndexMax = Pages.Count;
			CurrentPage = Pages[0];
			InitializeComponent();
			NextText = Manager.GetString(@"UAWizardNext");
			FinishText = Manager.GetString(@"UAWizardFinish");
			// Announces the first page again, now that the bound controls have been created.
			OnPropertyChanged(nameof(CurrentPage));
			// A single-page wizard shows Finish straight away.
			ButtonNext.Content = PageIndexMax == 1 ? FinishText : NextText;
			ButtonBack.Content = Manager.GetString(@"UAWizardBack");
		}

		public void OnPropertyChanged(string Property)
		{
			PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Property));
		}

		public UAWizardPage CurrentPage { get; set; }

		public bool Canceled { get; internal set; } = false;

		private void WindowSourceInitialized(object sender, EventArgs e)
		{
			IconHelper.RemoveIcon(this);
		}

		private void BackClick(object sender, RoutedEventArgs e)
		{
			// Back is disabled on the first page, so the index never drops below zero. Example
			// with three pages: from index 2, Back gives index 1 and restores the Next text,
			// because 1 + 1 is not 3.
			CurrentPage = Pages[--PageIndex];
			OnPropertyChanged(nameof(CurrentPage));
			if (PageIndex - 1 < 0)
			{
				ButtonBack.IsEnabled = false;
			}
			if (PageIndex + 1 != PageIndexMax)
			{
				ButtonNext.Content = NextText;
			}
		}
		private void NextClick(object sender, RoutedEventArgs e)
		{
			if (PageIndex + 1 == PageIndexMax)
			{
				OKPressed = true;
				Close();
			}
			else
			{
				ButtonBack.IsEnabled = true;
				CurrentPage = Pages[++PageIndex];
				OnPropertyChanged(nameof(CurrentPage));
				if (PageIndex + 1 == PageIndexMax)
				{
					ButtonNext.Content = FinishText;
				}
			}
		}

		private void WindowClosing(object sender, CancelEventArgs e)
		{
			// Any close other than Finish, including the title bar, counts as cancelled. The close
			// itself is never blocked.
			Canceled = !OKPressed;
			bool ActionsAvailable = false;
			foreach (UAWizardPage Page in Pages)
			{
				if (Page.Completed && !Page.Ignore)
				{
					ActionsAvailable = true;
					break;
				}
			}
			// The prompt appears only when some completed page is not ignored. On Yes, every
			// completed page runs its action, in list order.
			if (ActionsAvailable && MessageBox.Show(this, Manager.GetString(@"UAWizardUnsavedChanges"), Manager.GetString(@"GlobalWarning"), MessageBoxButton.YesNo, MessageBoxImage.Warning) == MessageBoxResult.Yes)
			{
				foreach (UAWizardPage Page in Pages)
				{
					if (Page.Completed)
					{
						Page.ExecuteAction();
					}
				}
			}
		}
	}
}
