/*
 * Describes a run-program card. Cmd stores a program path and its arguments and exposes them by
 * name through setElement and getElement. Its Setting shows the program's file name followed by
 * any arguments.
 */
namespace BrewerUI.ProfileEditor {
    public class Cmd : ArrayBase, ICard, System.ComponentModel.INotifyPropertyChanged {
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;

        internal override void setElement(string name, string value) {
            // Only the names ProgramCmd and ArgumentsCmd are accepted; any other name throws
            // AccessViolationException in both the setter and the getter.
            switch (name) {
                case @"ProgramCmd":
                    ProgramCmd = value;
                    break;
                case @"ArgumentsCmd":
                    ArgumentsCmd = value;
                    break;
                default:
                    throw new System.AccessViolationException();
            }
        }

        internal override string getElement(string name) {
            switch (name) {
                case @"ProgramCmd":
                    return ProgramCmd;
                case @"ArgumentsCmd":
                    return ArgumentsCmd;
                default:
                    throw new System.AccessViolationException();
            }
        }

        private string ProgramInternal = "";
        public string ProgramCmd { get => ProgramInternal; set => ProgramInternal = value; }
        private string ArgumentsInternal = "";
        public string ArgumentsCmd { get => ArgumentsInternal; set => ArgumentsInternal = value; }

        public virtual Setting Setting {
            get {
                // A new Setting is built on every read. For C:\bin\tool.exe with arguments -q, the
                // description is "tool.exe -q"; blank arguments add nothing.
                return new Setting(@"RunProgram", System.IO.Path.GetFileName(ProgramCmd) + (string.IsNullOrWhiteSpace(ArgumentsCmd) ? "" : @" " + ArgumentsCmd), '\xE756', false, true, null);
            }
        }
        /// <summary>
        /// Active and enabled always read true and their setters discard the value. Handles accepts
        /// every format, and CurrentUnhandledFormat is always empty.
        /// </summary>
        public virtual bool IsActive { get => true; set { } }
        public bool IsEnabled { get => true; set { } }

        public string CurrentUnhandledFormat { get => ""; }
        public bool Handles(System.Enum format) {
            return true;
        }

        public virtual System.Windows.Controls.UserControl View { get; private set; }
    }
}
