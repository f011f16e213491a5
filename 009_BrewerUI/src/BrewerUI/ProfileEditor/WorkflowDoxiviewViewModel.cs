/*
 * Maps one bit of the model's OcrActions value to the on/off state of the Doxiview card and lazily
 * builds its page. It also exposes the settings model and a localized title for that page.
 */
using BrewerUI.Properties;
using System;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Media;

namespace BrewerUI.ProfileEditor {
    public class WorkflowDoxiviewViewModel : ViewModelBase, ICard, INotifyPropertyChanged {

        public const String TitleKey = "WorkflowDoxiview";
        public const String DescriptionKey = "WorkflowDoxiviewDescription";

        private readonly SettingsModel Model;
        private PageWorkflowDoxiview InternalView = null;

        public WorkflowDoxiviewViewModel(SettingsModel Model) {
            this.Model = Model;
        }

        /// <summary>
        /// Each read builds a new Setting, brush included.
        /// </summary>
        public Setting Setting {
            get {
                return new Setting(Settings.Default.DoxiviewTitle, Settings.Default.DoxiviewDescription, '\uE641', false, false, new SolidColorBrush(System.Windows.Media.Color.FromRgb(0xE1, 0x1E, 0x19)));
            }
        }

        public bool IsActive {
            get {
                // The card is active when the stored OcrActions value, read as ActionMask, has the
                // StartDoxiview flag.
                return ((Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>()).HasFlag(ActionMask.StartDoxiview));
            }
            // Sets or clears bit 128 through a read-modify-write that keeps the other bits.
            // Example: 5 becomes 133 when set, and 133 becomes 5 when cleared.
            set {
                if(value) {
                    Model.SetProperty(Settings.Default.OcrActions, (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>() | 128);
                } else {
                    Model.SetProperty(Settings.Default.OcrActions, (int)Model.GetProperty(Settings.Default.OcrActions).asEnum<ActionMask>() & ~128);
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

        /// <summary>
        /// Built on first access and cached.
        /// </summary>
        public UserControl View {
            get {
                if(InternalView == null) {
                    InternalView = new PageWorkflowDoxiview(this);
                }

                return InternalView;
            }
        }

        public SettingsModel SettingsModel {
            get {
                return Model;
            }
        }

        public override String LocalizedTitle { get { return Localization.PublicVoidProxyElements.Peek(Settings.Default.DoxiviewTitle); } }
    }
}
