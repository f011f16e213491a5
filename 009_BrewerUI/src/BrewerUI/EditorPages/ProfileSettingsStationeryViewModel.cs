/*
 * Stationery card: the stationery list of ProfileStationeryViewModel as a profile-editor card, on
 * while a stationery is in use.
 */
using System;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsStationeryViewModel : ProfileStationeryViewModel, ICard
    {
        public const string TitleKey = "ProfileStationeryTitle";

        private PageStationery InternalView;

        public ProfileSettingsStationeryViewModel(SettingsModel Model) : base(Model)
        {
        }

        public Setting Setting => SelectedStationery == null
            ? new Setting(TitleKey, "ProfileStationeryDescription", '\uE7C3')
            : new Setting(TitleKey, SelectedStationery.Name, '\uE7C3', false, true);

        public bool IsActive
        {
            get { return InUse; }
            set { InUse = value; OnPropertyChanged(); }
        }

        public bool IsEnabled { get; set; } = true;

        public string CurrentUnhandledFormat => "";

        public bool Handles(Enum format)
        {
            return true;
        }

        public UserControl View => InternalView ?? (InternalView = new PageStationery(this));

        public override string LocalizedTitle => PublicVoidProxyElements.Peek(TitleKey);
    }
}
