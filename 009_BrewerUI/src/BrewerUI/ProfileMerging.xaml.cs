/*
 * Exposes the cover file list, the footer file list and the hybrid output switch of a settings
 * model to the ProfileMerging view. The view model loads each list once from the model as an
 * observable collection. On every change to a collection it writes the whole list back and sets
 * the matching enabled flag to whether the list has entries. The control builds the view model
 * over the same model and makes it the DataContext.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Windows;
using System.Windows.Controls;
using Alvavex.UI;
using Alvavex.WF;
using BrewerUI.EditorPages;

namespace BrewerUI
{
    public class ProfileMergingViewModel : ViewModelBase
    {
        private SettingsModel model_;
        private ObservableCollection<FileMerge> covers_;
        private ObservableCollection<FileMerge> footers_;

        public ProfileMergingViewModel(SettingsModel model)
        {
            this.model_ = model;
            // The column list { "File" } here is the same one CoversChanged uses when writing
            // back, so reading and writing address the same field of each entry.
            this.covers_ = this.model_.GetPropertyArray<FileMerge>("CoverFilesList", null, new string[] { "File" });
            // The handler is attached only after the collection is loaded, so filling it from the
            // model does not trigger a write-back.
            this.covers_.CollectionChanged += CoversChanged;
            this.footers_ = this.model_.GetPropertyArray<FileMerge>("FooterFilesList", null, new string[] { "File" });
            this.footers_.CollectionChanged += FootersChanged;
        }

        public ObservableCollection<FileMerge> Footers {
            get { return footers_; }
            set { footers_ = value; }
        }
        public ObservableCollection<FileMerge> Covers {
            get { return covers_; }
            set { covers_ = value; }
        }

        /// <summary>
        /// Any value other than Hybrid_disabled counts as hybrid. Setting it writes only the two values
        /// Hybrid_enabled and Hybrid_disabled.
        /// </summary>
        public bool UseHybrid {
            // UseHybrid treats any value except Hybrid_disabled as on, while
            // SavingWorkflow.needHybridInfos acts only on Hybrid_enabled.
            get => this.model_.GetProperty("HybridOutputEnabled").asEnum<HybridOutput>()!=HybridOutput.Hybrid_disabled;
            set => this.model_.SetProperty("HybridOutputEnabled", value?HybridOutput.Hybrid_enabled:HybridOutput.Hybrid_disabled);
        }

        public void FootersChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Each change rewrites the full list rather than only the changed entry, so adds,
            // removals and moves all end up in the same stored array.
            this.model_.SetPropertyArray("FooterFilesList", footers_, new string[] { "File" });
            // An empty list turns the flag off. For example, removing the last footer stores
            // FooterFilesListEnabled = false.
            this.model_.SetProperty("FooterFilesListEnabled", footers_.Count > 0);
        }

        public void CoversChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            this.model_.SetPropertyArray("CoverFilesList", covers_, new string[] { "File" });
            this.model_.SetProperty("CoverFilesListEnabled", covers_.Count > 0);
        }
    }

    /// <summary>
    /// Interaction logic for ProfileMerging.xaml
    /// </summary>
    public partial class ProfileMerging : UserControl
    {
        private ProfileMergingViewModel VM;
        private SettingsModel model_;

        public ProfileMerging(SettingsModel model)
        {
            this.model_ = model;
            this.VM = new ProfileMergingViewModel(model);
            // DataContext is assigned before InitializeComponent, so the bindings declared in the
            // XAML resolve against the view model from the start.
            this.DataContext = VM;
            InitializeComponent();
        }
    }
}
