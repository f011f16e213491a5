/*
 * Drives the paged news dialog and decides whether it appears at all. NewsModalViewModel steps
 * through a fixed list of page controls by index. Each accepted index change recomputes the arrow
 * opacities, the next-button text, the slide-in margin and Seen, then raises notifications for
 * them. Version compares a stored NewsVersions value with the current one and hands out this
 * release's page list.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;
using System.Windows.Controls;

namespace FensaTo.UI.News
{
    public class NewsModalViewModel : ViewModelBase
    {
        public NewsModalViewModel(Collection<UserControl> Pages)
        {
            this.Pages = Pages;
            // With fewer than two pages there is no page to move forward to, so the right arrow
            // starts dimmed; the left arrow always starts dimmed.
            if (Pages.Count < 2)
                RightArrowOpacity = OpacityDisabled;
        }

        public Collection<UserControl> Pages { get; }
        public UserControl CurrentPage
        {
            get
            {
                if (CurrentPageIndex >= 0 && CurrentPageIndex < Pages.Count)
                {
                    return Pages[CurrentPageIndex];
                }
                return null;
            }
        }

        private int InternalCurrentPage = 0;
        public int CurrentPageIndex
        {
            get { return InternalCurrentPage; }
            set
            {
                // Values that equal the current index or fall outside the page range are ignored
                // without any notification, so stepping past either end does nothing.
                if (value != InternalCurrentPage && value >= 0 && value < Pages.Count)
                {
                    // newPage is the one-based position. With three pages, moving to index 2 gives
                    // 3, which equals the count, so Seen turns true, the button reads "close" and
                    // the right arrow dims.
                    var newPage = value + 1;
                    // Moving forward picks the margin shifted 30 to the right, and moving back
                    // picks the one shifted 30 to the left, for the XAML to animate from.
                    AnimFrom = value > InternalCurrentPage ? LTRFrom : RTLFrom;
                    if (newPage == Pages.Count)
                        Seen = true;
                    ButtonNextText = newPage == Pages.Count ? Localization.Manager.Instance.GetLocalizedString("close") : Localization.Manager.Instance.GetLocalizedString("next");
                    LeftArrowOpacity = value == 0 ? OpacityDisabled : OpacityEnabled;
                    RightArrowOpacity = newPage == Pages.Count ? OpacityDisabled : OpacityEnabled;
                    InternalCurrentPage = value;
                    OnPropertyChanged("CurrentPage");
                    OnPropertyChanged("CurrentPageIndex");
                    OnPropertyChanged("LeftArrowOpacity");
                    OnPropertyChanged("RightArrowOpacity");
                    OnPropertyChanged("ButtonNextText");
                    OnPropertyChanged("AnimFrom");
                }
            }
        }


        public double LeftArrowOpacity { get; private set; } = OpacityDisabled;
        public double RightArrowOpacity { get; private set; } = OpacityEnabled;

        public string ButtonNextText { get; private set; } = Localization.Manager.Instance.GetLocalizedString("next");

        public Thickness AnimFrom { get; set; } = LTRFrom;

        private bool InternalSeen = false;
        public bool Seen
        {
            get { return InternalSeen; }
            private set
            {
                if (value != InternalSeen)
                {
                    InternalSeen = value;
                    OnPropertyChanged("Seen");
                }
            }
        }

        static readonly double OpacityEnabled = 1;
        static readonly double OpacityDisabled = 0.25;
        static readonly Thickness LTRFrom = new Thickness(30, 10, -30, 10);
        static readonly Thickness RTLFrom = new Thickness(-30, 10, 30, 10);
    }

    public static class Version
    {
        public static bool IsOld(NewsVersions Ver)
        {
            // True only if this release has pages, the stored value is not NEVER, and it is either
            // lower than Current or equal to ALWAYS. For example, ALWAYS with one page gives true,
            // while NEVER gives false in every case.
            return CurrentVersionPages.Count > 0 && Ver != NewsVersions.NEVER && (Ver < Current || Ver == NewsVersions.ALWAYS);
        }

        static Collection<UserControl> CurrentVersionPages = new Collection<UserControl>
        {
        };

        public static NewsVersions Current { get; } = NewsVersions.VER_4_11_0;

        public static Collection<UserControl> GetCurrentVersionPages()
        {
            return CurrentVersionPages;
        }
    }
}
