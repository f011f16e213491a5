using BrewerUI.Localization;
using BrewerUI.ProfileEditor;
using BrewerUI.Utils;
using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Threading;

namespace BrewerUI.EditorPages
{
    /// <summary>
    /// View model for the stamp page; stamps are stored in the global configuration, and the
    /// selection plus the on/off flag are stored in the profile.
    /// </summary>
    public class ProfileSettingsStampViewModel : ViewModelBase, ICard, INotifyPropertyChanged
    {
        public bool IsEnabled { get; set; } = true;
        private string UnhandledFormat { get; set; } = "";
        private SettingsModel Model;
        private NavigatorHelper Navigator;
        public const string TitleKey = "ProfileStampTitleLabel";
        private PageStamp InternalView = null;
        private readonly string AssemblyName = System.Reflection.Assembly.GetExecutingAssembly().GetName().Name;
        private SpecialObservableCollection<Stamp> InternalStamps;

        public ProfileSettingsStampViewModel(SettingsModel Model, NavigatorHelper Navigator)
        {
            this.Model = Model;
            this.Navigator = Navigator;
            NavigateToNewStamp = new RelayCommand(_ => NewStamp());
        }

        public Setting Setting
        {
            get
            {
                return new Setting("ProfileStampTitleLabel", GetDescription(), '\ue615', false);
            }
        }

        public UserControl View
        {
            get
            {
                if (InternalView == null)
                {
                    InternalView = new PageStamp(this);
                }
                return InternalView;
            }
        }

        public bool IsActive
        {
            get
            {
                return this.Model.GetProperty("dts_global_enabled").asBool();
            }
            // Setting true does nothing; the page is only turned on by selecting a stamp in
            // SelectedStamp.
            set
            {
                if (!value)
                {
                    this.Model.SetProperty("dts_selected_stamp", "");

                    this.Model.SetProperty("dts_global_enabled", false);
                }
            }
        }

        public string CurrentUnhandledFormat
        {
            get { return string.Format((string)PublicVoidProxyElements.Peek("ProfileEditorGenericDisabledFormat"), UnhandledFormat); }
        }

        public bool Handles(Enum format)
        {
            if (format is FormatInvoice)
            {
                var fmt = (FormatInvoice)format;
                switch (fmt)
                {
                    case FormatInvoice.ZUGFeRD_1_Facturx_1:
                    case FormatInvoice.XRechnung_2_3:
                    case FormatInvoice.XRechnung_3_0:
                        UnhandledFormat = fmt.GetEnumDescription();
                        IsEnabled = false;
                        return false;
                    default:
                        break;
                }
            }
            else if (format is FormatImageOutput)
            {
                var fmt = (FormatImageOutput)format;
                IsEnabled = false;
                return false;
            }
            IsEnabled = true;
            return true;
        }

        public ObservableCollection<string> Macros
        {
            get;
        } = new ObservableCollection<string>();

        /// <summary>
        /// Commits are turned off while loading so each Add does not rewrite and save the global
        /// configuration for every stamp.
        /// </summary>
        private void LoadStamps()
        {
            CommitsDisabled = true;
            foreach (string ID in this.Model.Connector.getSubkeys("dts_defined_stamps"))
            {
                var item = new Stamp();
                System.Drawing.FontFamily fontFamily = null;
                System.Windows.Media.Color color = System.Windows.Media.Colors.Black;
                // A bad font family or colour string is ignored for that stamp, which then keeps
                // black and the family read below.
                try
                {
                    string family = this.Model.Connector.getProperty("dts_defined_stamps", ID, "p");
                    if( !String.IsNullOrWhiteSpace(family) )
                    {
                        fontFamily = new System.Drawing.FontFamily(family);
                    }
                    var storedColor = System.Drawing.ColorTranslator.FromHtml(this.Model.Connector.getProperty("dts_defined_stamps", ID, "j"));
                    color = System.Windows.Media.Color.FromArgb(storedColor.A, storedColor.R, storedColor.G, storedColor.B);
                }
                catch(Exception)
                {
                }

                item.BeginUpdate();
                item.ID = ID;
                item.Text = this.Model.Connector.getProperty("dts_defined_stamps", ID, "t");
                // Enum.Parse throws on an empty or unknown value, and because commits stay
                // disabled in that case, later changes are no longer saved.
                item.Orientation = (StampOrientation)Enum.Parse(typeof(StampOrientation), this.Model.Connector.getProperty("dts_defined_stamps", ID, "o"));
                item.Position = (StampPosition)Enum.Parse(typeof(StampPosition), this.Model.Connector.getProperty("dts_defined_stamps", ID, "n"));
                item.Opacity = this.Model.Connector.getPropertyAsNumber("dts_defined_stamps", ID, "i");
                item.ZLevel = this.Model.Connector.getPropertyAsEnum<StampZLevel>("dts_defined_stamps", ID, "z");
                // Building a family from an empty name throws; a valid family read above replaces
                // this one afterwards.
                item.Font.Family = new System.Drawing.FontFamily( this.Model.Connector.getProperty("dts_defined_stamps", ID, "p"));
                item.Font.Style = (BrewerUI.Utils.FontStyle)this.Model.Connector.getPropertyAsNumber("dts_defined_stamps", ID, "y");
                item.Font.Size = this.Model.Connector.getPropertyAsNumber("dts_defined_stamps", ID, "s");
                item.Font.Color = color;
                if ( fontFamily != null )
                {
                    item.Font.Family = fontFamily;
                }
                item.EndUpdate();

                this.Stamps.Add(item);
            }
            CommitsDisabled = false;
        }
        /// <summary>
        /// Handlers are added and removed as items join and leave, so edits inside a stamp also
        /// cause a save.
        /// </summary>
        private void StampsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.NewItems != null)
            {
                foreach (Object newItem in e.NewItems)
                {
                    (newItem as INotifyPropertyChanged).PropertyChanged += this.ItemPropertyChanged;
                }
            }
            if (e.OldItems != null)
            {
                foreach (Object oldItem in e.OldItems)
                {
                    (oldItem as INotifyPropertyChanged).PropertyChanged -= this.ItemPropertyChanged;
                }
            }
            CommitChanges();
            OnPropertyChanged(nameof(Stamps));
        }

        private void ItemPropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            OnPropertyChanged("dts_defined_stamps");
            CommitChanges();
        }

        private bool CommitsDisabled { get; set; }

        /// <summary>
        /// The whole stamp subtree is cleared and written again, so removed stamps disappear;
        /// special stamps are never saved.
        /// </summary>
        private void CommitChanges()
        {
            if (CommitsDisabled) return;

            this.Model.Connector.setProperty("dts_defined_stamps", "");
            foreach (Stamp stamp in Stamps)
            {
                if (!stamp.IsSpecial)
                {
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "t" }, stamp.Text);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "o" }, (int)stamp.Orientation);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "n" }, (int)stamp.Position);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "i" }, stamp.Opacity);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "z" }, (int)stamp.ZLevel);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "p" }, stamp.Font.Family.Name);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "y" }, (int)stamp.Font.Style);
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "s" }, stamp.Font.Size);
                    // The WPF colour is turned into a System.Drawing colour for the HTML form read
                    // back by LoadStamps; ToHtml drops the alpha value, so the saved colour is
                    // opaque.
                    this.Model.Connector.setProperty(new string[] { "dts_defined_stamps", stamp.ID, "j" }, System.Drawing.ColorTranslator.ToHtml( System.Drawing.Color.FromArgb(stamp.Font.Color.A, stamp.Font.Color.R, stamp.Font.Color.G, stamp.Font.Color.B)));
                }
            }
            this.Model.Connector.saveGlobalConfig();
        }

        /// <summary>
        /// The first read creates the collection, attaches the handler, then loads, so LoadStamps
        /// adds through the handler with commits disabled.
        /// </summary>
        public SpecialObservableCollection<Stamp> Stamps
        {
            get
            {
                if (InternalStamps == null)
                {
                    InternalStamps = new SpecialObservableCollection<Stamp>();
                    InternalStamps.CollectionChanged += this.StampsCollectionChanged;
                    LoadStamps();
                }
                return InternalStamps;
            }
        }

        public bool HasStamps
        {
            get
            {
                return Stamps.Count > 0;
            }
        }

        public Stamp SelectedStamp
        {

            get
            {
                // An empty or unknown stored ID gives null, which counts as no stamp selected.
                var selectedId = this.Model.GetProperty("dts_selected_stamp").asString();

                return Stamps
                    .Where(s => s.ID == selectedId)
                    .DefaultIfEmpty(null)
                    .FirstOrDefault();
            }
            set
            {
                // Setting a stamp turns the page on and null turns it off, so selection and the
                // enabled flag always change together.
                if ( value == null )
                {
                    this.Model.SetProperty("dts_selected_stamp", "");
                    this.Model.SetProperty("dts_global_enabled", false);
                }
                else
                {
                    this.Model.SetProperty("dts_selected_stamp", value.ID);
                    this.Model.SetProperty("dts_global_enabled", true);
                }
                NotifyAllPropertiesHaveChanged();
            }
        }

        public ICommand NavigateToNewStamp { get; set; }

        public string ApplicationName
        {
            get
            {
                return Model.Connector.getProperty("adw");
            }
        }

        public Task<bool> EditStamp( Stamp Stamp )
        {

            PageStampEditor tmpEditorPage = new PageStampEditor(Stamp, Navigator.GoBack);
            // The task is created but not started; it completes only when the editor commits, and
            // a page that goes back without committing leaves it unfinished.
            Task<bool> PipedResult = new Task<bool>(() => { return true; });
            Action OnNavigationCommit = () =>
            {
                // An empty text gets the default label, so a stamp saved with no text still shows
                // a name.
                if( string.IsNullOrWhiteSpace( Stamp.Text ) )
                {
                    Stamp.Text = (string)PublicVoidProxyElements.Peek("ProfileEditorStampsDefaultLabelText");
                }
                SelectedStamp = Stamp;
                PipedResult.Start();
            };
            Navigator.GoTo(tmpEditorPage, null, OnNavigationCommit);
            return PipedResult;
        }

        public void NewStamp()
        {
            Stamp ANewStamp = new Stamp();
            PageStampEditor tmpEditorPage = new PageStampEditor(ANewStamp, Navigator.GoBack);
            Action OnNavigationCommit = () =>
            {
                if (string.IsNullOrWhiteSpace(ANewStamp.Text))
                {
                    ANewStamp.Text = (string)PublicVoidProxyElements.Peek("ProfileEditorStampsDefaultLabelText");
                }
                // The stamp is added only on commit, so a cancelled new stamp is never saved; the
                // Add also saves the global configuration.
                Stamps.Add(ANewStamp);
                SelectedStamp = ANewStamp;
            };
            Navigator.GoTo(tmpEditorPage, null, OnNavigationCommit);
        }

        private string GetDescription()
        {
            if (SelectedStamp != null)
            {
                return string.Format("{0}: {1}", PublicVoidProxyElements.Peek("ProfileEditorStampsInUseSuffix"), SelectedStamp.Text);
            }
            return (string)PublicVoidProxyElements.Peek("ProfileEditorStampsLabelText");
        }
        public override string LocalizedTitle
        {
            get { return (string)PublicVoidProxyElements.Peek("ProfileStampTitleLabel"); }
        }
    }
}
