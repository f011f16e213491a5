/*
 * Shows document counters for a chosen period. The combo index selects a StatsPeriod, and each
 * counter reads its number from the model under a key built from that period's name. Changing the
 * period re-announces every counter so the labels read again.
 */
using System.Collections.Generic;
using System.Windows.Controls;

namespace BrewerUI.GlobalSettings
{
    /// <summary>
    /// Interaction logic for Statistics.xaml
    /// </summary>
    public partial class SettingsStatistics : UserControl
    {
        SettingsStatisticsViewModel ViewModel;
        SettingsModel model_;
        public SettingsStatistics(SettingsModel model)
        {
            model_ = model;
            ViewModel = new SettingsStatisticsViewModel(model_);
            DataContext = ViewModel;
            InitializeComponent();
        }
    }
    class SettingsStatisticsViewModel : ViewModelBase
    {
        SettingsModel model_;

        public SettingsStatisticsViewModel(SettingsModel Model)
        {
            model_ = Model;
        }

        private int GetStat(string Path)
        {
            // The key is Str.Statistics, then the period's enum name, then Str.Slash, then the
            // counter name. Index 0 uses the StatsPeriod member whose value is 0.
            return model_.GetProperty(Str.Statistics + ((StatsPeriod)SelectedPeriod).ToString() + Str.Slash + Path).asInt();
        }

        public int DocumentsCreated { get => GetStat(Str.Documents); }
        /// <summary>
        /// Adds successful and failed runs for all three e-invoice formats.
        /// </summary>
        public int EInvoicesCreated { get => GetStat(Str.CiiSuccess) + GetStat(Str.CiiFailure) + GetStat(Str.XrechnungSuccess) + GetStat(Str.XrechnungFailure) + GetStat(Str.FacturaeSuccess) + GetStat(Str.FacturaeFailure); }
        public int EPDFCreated { get => GetStat(Str.EPDF); }
        public int BriefpapierCreated { get => GetStat(Str.Briefpapier); }
        public int EncryptedCreated { get => GetStat(Str.Encrypted); }

        private int SelectedPeriodInternal = 0;
        public int SelectedPeriod
        {
            get => SelectedPeriodInternal;
            set
            {
                // The counters have no backing fields, so these notifications are what refreshes
                // them.
                SelectedPeriodInternal = value;
                OnPropertyChanged(Str.DocumentsCreated);
                OnPropertyChanged(Str.EInvoicesCreated);
                OnPropertyChanged(Str.EPDFCreated);
                OnPropertyChanged(Str.BriefpapierCreated);
                OnPropertyChanged(Str.EncryptedCreated);
            }
        }

        public IEnumerable<string> PeriodsStrings => EnumUtils.GetEnumerableOf<StatsPeriod>();
    }
}
