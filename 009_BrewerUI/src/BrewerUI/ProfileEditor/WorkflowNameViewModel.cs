/*
 * Edits the output file-name pattern stored under OutputFilename in the settings model. The
 * constructor loads the macro list for the page and aligns the stored name's ending with the
 * current format, so FileName and Extension agree. A name equal to NoAction plus the current
 * extension marks the step as off.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Windows.Controls;
using BrewerUI.Properties;

namespace BrewerUI.ProfileEditor {
    public class WorkflowNameViewModel : ViewModelBase, ICard, INotifyPropertyChanged {

        public const String TitleKey = "WorkflowName";

        public SettingsModel Model { get; }

        public ObservableCollection<String> Macros { get; } = new ObservableCollection<String>();

        private PageWorkflowName InternalView = null;

        public WorkflowNameViewModel(SettingsModel Model) {
            this.Model = Model;

            // Fetch macros
            String[] macros = AlvavexConverter.Instance.getMacros().Split(';');

            foreach (String Macro in macros) {
                Macros.Add(Macro);
            }

            // Endings are tested on a lower-cased copy, while the ending is swapped on the stored
            // name itself.
            String fileName = this.FileName.ToLower();

            // With ForcePDF on, an ExtBrewer ending becomes ExtPdf. Otherwise an ExtOther or
            // ExtPdf ending becomes ExtBrewer, and the first match ends the constructor, so at
            // most one rewrite happens.
            if (Model.GetProperty(Settings.Default.ForcePDF).asBool()) {
                if (fileName.EndsWith(Settings.Default.ExtBrewer)) {
                    this.FileName = this.FileName.Substring(0, this.FileName.Length - Settings.Default.ExtBrewer.Length) + Settings.Default.ExtPdf;
                }
            } else {
                if (fileName.EndsWith(Settings.Default.ExtOther)) {
                    this.FileName = this.FileName.Substring(0, this.FileName.Length - Settings.Default.ExtOther.Length) + Settings.Default.ExtBrewer;
                    return;
                }

                if (fileName.EndsWith(Settings.Default.ExtPdf)) {
                    this.FileName = this.FileName.Substring(0, this.FileName.Length - Settings.Default.ExtPdf.Length) + Settings.Default.ExtBrewer;
                    return;
                }
            }
        }

        /// <summary>
        /// The card's description shows the current file name.
        /// </summary>
        public Setting Setting {
            get {
                return new Setting(Settings.Default.WorkflowNameTitle, FileName, '\uE792', false, true);
            }
        }

        public bool IsActive {
            get {
                // Extension is recomputed on each read, so toggling ForcePDF changes the
                // placeholder this compares against.
                return this.FileName != Settings.Default.NoAction + this.Extension;
            }
            // Setting true writes nothing, so a name that is already the placeholder keeps the
            // step off until the user edits it.
            set {
                if (!value) {
                    this.FileName = Settings.Default.NoAction + this.Extension;
                }
            }
        }

        public bool IsEnabled {
            // Always true.
            get { return true; }
            set { }
        }

        public string CurrentUnhandledFormat { get { return Settings.Default.Empty; } }

        public bool Handles(Enum format) {
            return true;
        }

        public UserControl View {
            get {
                if (InternalView == null) {
                    InternalView = new PageWorkflowName(this);
                }

                return InternalView;
            }
        }

        public String FileName {
            get {
                return Model.GetProperty(Settings.Default.OutputFilename).asString();
            }
            set {
                Model.SetProperty(Settings.Default.OutputFilename, value);
            }
        }

        /// <summary>
        /// Derived from ForcePDF on every read rather than stored.
        /// </summary>
        public String Extension {
            get {
                return Model.GetProperty(Settings.Default.ForcePDF).asBool() ? Settings.Default.ExtPdf : Settings.Default.ExtBrewer;
            }
        }

        public Func<string, string> TranslatorProxy {
            get {
                return delegate (string proxyFuncParam) {
                    return Localization.PublicVoidProxyElements.Peek(proxyFuncParam);
                };
            }
        }

        public override String LocalizedTitle { get { return Localization.PublicVoidProxyElements.Peek(Settings.Default.WorkflowNameTitle); } }
    }
}
