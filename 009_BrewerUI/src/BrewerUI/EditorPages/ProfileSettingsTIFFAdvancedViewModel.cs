/*
 * Advanced TIFF card: the strip size of the TIFF output and whether the document's metadata is
 * written into it. The card is on while either differs from its default (no strips, no metadata);
 * switching it off restores both.
 */
using System;
using System.Collections.Generic;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsTIFFAdvancedViewModel : ViewModelBase, ICard
    {
        public const string TitleKey = "ProfileTIFFAdvancedTitle";

        private readonly SettingsModel Model;
        private PageTIFFAdvanced InternalView;

        public ProfileSettingsTIFFAdvancedViewModel(SettingsModel Model)
        {
            this.Model = Model;
        }

        public IEnumerable<string> StripSizes => EnumUtils.GetEnumerableOf<TiffStripSize>();

        public TiffStripSize StripSize
        {
            get { return Model.GetProperty("TIFFStripSize").asEnum<TiffStripSize>(); }
            set { Model.SetProperty("TIFFStripSize", (int)value); OnPropertyChanged(); }
        }

        public bool Metadata
        {
            get { return Model.GetProperty("TIFFMetadata").asBool(); }
            set { Model.SetProperty("TIFFMetadata", value); OnPropertyChanged(); }
        }

        public Setting Setting => new Setting(TitleKey, EnumUtils.GetEnumDescription(StripSize), '\uE713', false, true);

        public bool IsActive
        {
            get { return StripSize != default(TiffStripSize) || Metadata; }
            set
            {
                if (!value)
                {
                    StripSize = default(TiffStripSize);
                    Metadata = false;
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

        public UserControl View => InternalView ?? (InternalView = new PageTIFFAdvanced(this));

        public override string LocalizedTitle => PublicVoidProxyElements.Peek(TitleKey);
    }
}
