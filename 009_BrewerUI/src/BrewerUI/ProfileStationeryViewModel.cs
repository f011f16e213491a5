/*
 * Manages the stored list of stationery files for a profile and which one is active. The active
 * file's repetition mode and placement are exposed as separate boolean properties, one for each
 * radio option. The constructor loads every stored entry whose file still exists and then the
 * enabled flag. After that, any change to the list or to an option rewrites the whole stored
 * section and saves the global config through commit. The active entry is kept as its ID in the
 * model's StationeryUsed property, not on the items. Translated page-label texts are pushed into
 * each item's previewer.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.IO;
using System.Collections.Specialized;
using BrewerUI.Localization;
using BrewerUI.EditorPages;
using BrewerUI.Utils;
using System.Windows;

namespace BrewerUI {
    public class ProfileStationeryViewModel : ViewModelBase {
        private SettingsModel model_;

        /// <summary>
        /// Proxy elements that supply translated strings; each is passed to Builder together with
        /// UpdateTranslations.
        /// </summary>
        private ProxyFrameworkElement PageString;
        private ProxyFrameworkElement PageOfString;
        private ProxyFrameworkElement FileNotFoundString;
        public ProfileStationeryViewModel( SettingsModel model ) {
            model_ = model;
            Stationeries = new SpecialObservableCollection<StationeryFile>();

            // Hooked before loading, so later additions and removals commit immediately.
            Stationeries.CollectionChanged += StampsCollectionChanged;

            // Suppresses commit while stored entries are added. Otherwise each Add would clear the
            // stored section and write back a partial list.
            commitDisabled_ = true;
            foreach (string guid in model_.Connector.getSubkeys("Stationeries") ) {
                string path = model_.Connector.getProperty( new string[] { "Stationeries", guid, "File" } );
                // Entries whose file is missing are not loaded. Since commit rewrites the whole
                // section, the next commit removes them from storage.
                if ( File.Exists( path ) ) {
                    StationeryFile stationery = new StationeryFile( guid );
                    stationery.Name = model_.Connector.getProperty( new string[] { "Stationeries", guid, "Name" } );
                    stationery.Password = model_.Connector.getProperty( new string[] { "Stationeries", guid, "Password" } );
                    stationery.File = path;
                    stationery.Type = model_.Connector.getPropertyAsEnum<StationeryRepetition>( new string[] { "Stationeries", guid, "Type" } );
                    stationery.StationeryAsForeground = model_.Connector.getPropertyAsBool( new string[] { "Stationeries", guid, "StationeryAsForeground" } );
                    Stationeries.Add( stationery );
                }
            }
            // Assigned to the field rather than through InUse, whose setter would write the model
            // back when the value is false.
            InternalInUse = model_.GetProperty("StationeryEnabled").asBool();
            commitDisabled_ = false;

            ProxyFrameworkElement.Builder(ref PageString, "ProfileStationeryPageString", UpdateTranslations);
            ProxyFrameworkElement.Builder( ref PageOfString, "ProfileStationeryPageOfString", UpdateTranslations );
            ProxyFrameworkElement.Builder( ref FileNotFoundString, "ProfileStationeryFileNotFoundBorder", UpdateTranslations );
            // Called once so the labels are filled without waiting for a callback.
            UpdateTranslations();
        }
        /// <summary>
        /// Pushes the translated label words into the previewer of every non-special item, then
        /// refreshes FileNotFoundHint, which reads its proxy directly.
        /// </summary>
        private void UpdateTranslations() {
            foreach (var page in Stationeries) {
                if (!page.IsSpecial) {
                    page.Previewer.PageOfString = PageOfString.Content;
                    page.Previewer.PageString = PageString.Content;
                }
            }
            OnPropertyChanged("FileNotFoundHint");
        }
        public void SetVisibility( bool Value ) {
            PageString.IsVisible = Value;
            PageOfString.IsVisible = Value;
            FileNotFoundString.IsVisible = Value;
        }
        /// <summary>
        /// Adding or removing an entry rewrites storage right away.
        /// </summary>
        private void StampsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e ) {
            commit();
        }
        private void ItemPropertyChanged( object sender, PropertyChangedEventArgs e ) {
            OnPropertyChanged( "Stationeries" );
            commit();
        }
        /// <summary>
        /// Same label refresh as UpdateTranslations followed by a commit, but without refreshing
        /// FileNotFoundHint.
        /// </summary>
        public void StationeryFileChanged( object sender, NotifyCollectionChangedEventArgs e ) {
            foreach (var page in Stationeries) {
                if (!page.IsSpecial) {
                    page.Previewer.PageOfString = PageOfString.Content;
                    page.Previewer.PageString = PageString.Content;
                }
            }
            commit();
        }
        private bool InternalInUse;
        /// <summary>
        /// Turning on only sets the field; the model is enabled once a stationery is selected.
        /// Turning off also clears the stored selection and disables stationery.
        /// </summary>
        public bool InUse {
            get {
                return InternalInUse;
            }
            set {
                if ( value ) {
                    InternalInUse = true;
                } else {
                    InternalInUse = false;
                    model_.SetProperty( "StationeryUsed", "" );
                    model_.SetProperty( "StationeryEnabled", false );
                }
            }
        }
        public SpecialObservableCollection<StationeryFile> Stationeries { get; set; }
        public string FileNotFoundHint {
            get {
                if ( FileNotFoundString == null ) return "";
                return FileNotFoundString.Content;
            }
        }
        /// <summary>
        /// Looked up on every read from the StationeryUsed ID, so it is null when that ID is empty
        /// or names an entry that was not loaded.
        /// </summary>
        public StationeryFile SelectedStationery {
            get {
                string Guid = model_.GetProperty( "StationeryUsed" ).asString();
                return Stationeries.Where( x => x.ID == Guid ).DefaultIfEmpty( null ).FirstOrDefault();
            }
            set {
                // Null or a special item means no stationery: the ID is cleared and stationery is
                // disabled. Any other item becomes active and enables stationery.
                if ( value == null || value.IsSpecial ) {
                    model_.SetProperty( "StationeryUsed", "" );
                    model_.SetProperty( "StationeryEnabled", false );
                } else {
                    model_.SetProperty( "StationeryUsed", value.ID );
                    model_.SetProperty( "StationeryEnabled", true );
                }

                // Every option property depends on the selection, so all bindings are refreshed.
                NotifyAllPropertiesHaveChanged();
            }
        }
        /// <summary>
        /// Each of the four repetition properties is one radio option over the selected item's
        /// Type. The getter is true only for its own value. The setter writes only on true, because
        /// WPF also sets the option being left to false. commit runs in either case.
        /// </summary>
        public Boolean RepetitionFirstOnAll {
            get {
                if ( SelectedStationery == null ) return false;
                return (SelectedStationery.Type == StationeryRepetition.FirstOnAll);
            }
            set {
                if ( SelectedStationery != null && value ) {
                    SelectedStationery.Type = StationeryRepetition.FirstOnAll;
                }
                commit();
            }
        }
        public Boolean RepetitionFirstOnFirstSecondOnRest {
            get {
                if ( SelectedStationery == null ) return false;
                return (SelectedStationery.Type == StationeryRepetition.FirstOnFirstSecondOnRest);
            }
            set {
                if ( SelectedStationery != null && value ) {
                    SelectedStationery.Type = StationeryRepetition.FirstOnFirstSecondOnRest;
                }
                commit();
            }
        }
        public Boolean RepetitionEveryOnEvery {
            get {
                if ( SelectedStationery == null ) return false;
                return (SelectedStationery.Type == StationeryRepetition.EveryOnEvery);
            }
            set {
                if ( SelectedStationery != null && value ) {
                    SelectedStationery.Type = StationeryRepetition.EveryOnEvery;
                }
                commit();
            }
        }
        public Boolean RepetitionFirstOnFirst {
            get {
                if ( SelectedStationery == null ) return false;
                return (SelectedStationery.Type == StationeryRepetition.FirstOnFirst);
            }
            set {
                if ( SelectedStationery != null && value ) {
                    SelectedStationery.Type = StationeryRepetition.FirstOnFirst;
                }
                commit();
            }
        }
        /// <summary>
        /// Foreground and background are two views of one flag, and PositionedBackground stores the
        /// negation. Unlike the repetition setters, both write on false too, so unchecking one
        /// flips the flag. With no selection both read false.
        /// </summary>
        public Boolean PositionedForeground {
            get {
                if ( SelectedStationery == null ) return false;
                return SelectedStationery.StationeryAsForeground;
            }
            set {
                if ( SelectedStationery != null ) {
                    SelectedStationery.StationeryAsForeground = value;
                }
                commit();
            }
        }
        public Boolean PositionedBackground {
            get {
                if ( SelectedStationery == null ) return false;
                return !SelectedStationery.StationeryAsForeground;
            }
            set {
                if ( SelectedStationery != null ) {
                    SelectedStationery.StationeryAsForeground = !value;
                }
                commit();
            }
        }
        private bool commitDisabled_ = false;
        /// <summary>
        /// Clears the stored Stationeries section through the .clear() path, then writes every
        /// non-special entry back under its ID and saves. Rewriting everything means removed
        /// entries need no separate delete. Type is stored as its integer value, which the
        /// constructor reads back as the enum.
        /// </summary>
        private void commit() {
            if ( commitDisabled_ ) return;
            model_.Connector.setProperty( "Stationeries/.clear()", "" );
            foreach (var stationery in Stationeries) {
                if (!stationery.IsSpecial) {
                    model_.Connector.setProperty( new string[] { "Stationeries", stationery.ID, "File" }, stationery.File );
                    model_.Connector.setProperty( new string[] { "Stationeries", stationery.ID, "Name" }, stationery.Name );
                    model_.Connector.setProperty( new string[] { "Stationeries", stationery.ID, "Password" }, stationery.Password );
                    model_.Connector.setProperty( new string[] { "Stationeries", stationery.ID, "Type" }, (int)stationery.Type );
                    model_.Connector.setProperty( new string[] { "Stationeries", stationery.ID, "StationeryAsForeground" }, stationery.StationeryAsForeground );
                }
            }
            model_.Connector.saveGlobalConfig();
        }
    }
}
