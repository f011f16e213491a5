/*
 * Supplements card: the cover and footer documents of ProfileMergingViewModel as a profile-editor
 * card, on while either list holds a file; switching it off empties both.
 */
using System;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsSupplementsViewModel : ProfileMergingViewModel, ICard
    {
        public const string TitleKey = "ProfileAppendTitle";

        private PageSupplements InternalView;

        public ProfileSettingsSupplementsViewModel(SettingsModel Model) : base(Model)
        {
        }

        public Setting Setting => new Setting(TitleKey, "ProfileAppendDescription", '\uE8A5');

        public bool IsActive
        {
            get { return Covers.Count > 0 || Footers.Count > 0; }
            set
            {
                if (!value)
                {
                    Covers.Clear();
                    Footers.Clear();
                }
                OnPropertyChanged();
            }
        }

        public bool IsEnabled { get; set; } = true;

        public string CurrentUnhandledFormat => "";

        public bool Handles(Enum format)
        {
            return true;
        }

        public UserControl View => InternalView ?? (InternalView = new PageSupplements(this));

        public override string LocalizedTitle => PublicVoidProxyElements.Peek(TitleKey);
    }
}
