/*
 * Lists header styles from the view model's Headers collection, each shown as a checkbox with a
 * delete button. Adding or deleting a style changes that collection through the view model, then
 * scrolls the list or moves focus to match. The page's visibility is mirrored into the localized
 * hint and into the view model's LocalizedName.
 */
#pragma warning disable CS1591

namespace BrewerUI.EditorPages
{
    using BrewerUI.Localization;
    using BrewerUI.ProfileEditor;
    using Alvavex.UI.CommonStyle;
    using System;
    using System.Collections.Generic;
    using System.CodeDom.Compiler;
    using System.Linq;
    using System.Windows;
    using System.Windows.Controls;

    public partial class PageBookmarks : UserControl, IProfilePage
    {
        #region ProxyFrameworkElements
        private ProxyFrameworkElement HintMessage;
        #endregion

        public string LocalizedTitle
        {
            get
            {
                return (DataContext as ProfileSettingsBookmarksViewModel).LocalizedTitle;
            }
        }

        private void UpdateHint()
        {
            ProfileBookmarksHint.CustomContent = HintMessage.Content;
        }

        public PageBookmarks(ProfileSettingsBookmarksViewModel VM)
        {
            this.DataContext = VM;
            this.InitializeComponent();
            // Runs after InitializeComponent because UpdateHint, which is handed to the builder
            // here, writes to ProfileBookmarksHint, and that element exists only once the markup
            // has loaded.
            ProxyFrameworkElement.Builder(ref HintMessage, BrewerUI.Properties.Resources.ProfileBookmarksHint, UpdateHint, true);
        }

        private void AddHeaderStyleClick(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ProfileSettingsBookmarksViewModel).addNewHeader();
            // Scrolls to the bottom of the list so the row just added is in view.
            Scroll.ScrollToEnd();
        }

        private void DeleteClick(object sender, RoutedEventArgs e)
        {
            // The index is read before the removal. It then steps back by one so focus lands on
            // the row above: deleting index 2 of five rows focuses index 1, while deleting index 0
            // keeps 0 and focuses the new first row.
            int deleted = BookmarkItems.Items.IndexOf((sender as Button).DataContext as HeaderStyle);
            (this.DataContext as ProfileSettingsBookmarksViewModel).Headers.Remove((sender as Button).DataContext as HeaderStyle);
            if (deleted != 0)
            {
                deleted--;
            }

            var CB = BookmarkItems.FindChildren<CheckBox>().ToList();
            // Guards the empty list: after the only row is deleted there is no checkbox left to
            // focus.
            if (deleted < CB.Count)
            {
                CB[deleted].Focus();
            }
        }

        private void PageIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            (this.DataContext as ProfileSettingsBookmarksViewModel).LocalizedName.IsVisible = this.IsVisible;
            HintMessage.IsVisible = this.IsVisible;
        }

        /// <summary>
        /// Window.GetWindow finds the host only once the control is in a window's tree, so the
        /// parent is passed to the view model on Loaded rather than in the constructor.
        /// </summary>
        private void UserControl_Loaded(object sender, RoutedEventArgs e)
        {
            (this.DataContext as ProfileSettingsBookmarksViewModel).SetParent(Window.GetWindow(this));
        }
    }
}

#pragma warning restore 1591
