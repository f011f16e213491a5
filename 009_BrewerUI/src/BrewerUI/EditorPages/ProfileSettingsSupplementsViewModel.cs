/*
 * Supplements card: the cover documents merged before the output and the footer documents merged
 * after it (CoverFilesList, FooterFilesList). Every change of a list is written back at once with
 * its enabled flag, which follows whether the list holds a file. The card is on while either list
 * holds a file; switching it off empties both.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using BrewerUI.Localization;
using BrewerUI.ProfileEditor;

namespace BrewerUI.EditorPages
{
    public class ProfileSettingsSupplementsViewModel : ViewModelBase, ICard
    {
        public const string TitleKey = "ProfileAppendTitle";

        private static readonly string[] Keys = { "File" };

        private readonly SettingsModel Model;
        private PageSupplements InternalView;

        public ProfileSettingsSupplementsViewModel(SettingsModel Model)
        {
            this.Model = Model;
            Covers = Load("CoverFilesList");
            Footers = Load("FooterFilesList");
        }

        private ObservableCollection<FileMerge> Load(string Name)
        {
            ObservableCollection<FileMerge> Files = Model.GetPropertyArray<FileMerge>(Name, null, Keys);
            Files.CollectionChanged += (s, e) =>
            {
                Model.SetPropertyArray(Name, Files, Keys);
                Model.SetProperty(Name + "Enabled", Files.Count > 0);
            };
            return Files;
        }

        public ObservableCollection<FileMerge> Covers { get; }

        public ObservableCollection<FileMerge> Footers { get; }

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
