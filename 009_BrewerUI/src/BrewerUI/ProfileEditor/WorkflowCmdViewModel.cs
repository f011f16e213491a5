/*
 * Wraps one run-a-program command. Program and Arguments read and write the inherited ProgramCmd
 * and ArgumentsCmd. Every edit goes through UpdateProgramsCollection, which uses the saved flag to
 * tell the owner, through the callback, whether this card must be added, removed or just reported
 * as changed. The page is built lazily and cached, and equality rests on Setting alone.
 */
using BrewerUI.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Controls;
using System.Windows.Input;

namespace BrewerUI.ProfileEditor {
    public class WorkflowCmdViewModel : Cmd, INotifyPropertyChanged {
        private CallbackPrograms AddRemoveCardCallback;

        private bool saved = false;

        /// <summary>
        /// Both parameters are optional, so Invoke() with no arguments passes null and true.
        /// </summary>
        public delegate void CallbackPrograms( WorkflowCmdViewModel Cmd = null, bool add = true );

        private PageWorkflowCmd InternalView = null;

        public WorkflowCmdViewModel(CallbackPrograms addRemoveCallback) {
            this.AddRemoveCardCallback = addRemoveCallback;
            ExploreExe = new RelayCommand( ExploreExeRelay );
        }

        private bool updatingEnabled = true;

        /// <summary>
        /// The copy runs with updatingEnabled off, so loading an existing command fires no
        /// callbacks. Afterwards saved is true only if a program was loaded, which marks the card
        /// as already known to the owner.
        /// </summary>
        public WorkflowCmdViewModel(Cmd cmd, CallbackPrograms addRemoveCallback) : this(addRemoveCallback) {
            this.updatingEnabled = false;
            this.Program = cmd.ProgramCmd;
            this.Arguments = cmd.ArgumentsCmd;
            this.updatingEnabled = true;

            if (!String.IsNullOrEmpty(Program)) {
                saved = true;
            }
        }

        public void ExploreExeRelay(Object Object) {
            // A cancelled dialog gives an empty name and leaves the program as it was.
            String Chosen = UIHelper.ExploreExe();
            if (!String.IsNullOrEmpty(Chosen)) {
                Program = Chosen;
            }
            OnPropertyChanged();
        }

        public String Program {
            get {
                return this.ProgramCmd;
            }

            set {
                this.ProgramCmd = value;
                UpdateProgramsCollection();
                OnPropertyChanged();
            }
        }

        public String Arguments {
            get {
                return this.ArgumentsCmd;
            }
            set {
                this.ArgumentsCmd = value;
                UpdateProgramsCollection();
                OnPropertyChanged();
            }
        }

        /// <summary>
        /// A new, unsaved card is added once it has a program; typing in Arguments while Program is
        /// still empty only calls back with no arguments. Clearing Program later removes the card
        /// and resets saved. Any other edit calls back with no arguments.
        /// </summary>
        private void UpdateProgramsCollection() {
            if (updatingEnabled) {
                if (String.IsNullOrEmpty(Program) && saved) {
                    AddRemoveCardCallback.Invoke(this, false);
                    saved = false;
                } else if (!saved && !String.IsNullOrEmpty(Program)) {
                    AddRemoveCardCallback.Invoke(this, true);
                    saved = true;
                } else {
                    AddRemoveCardCallback.Invoke();
                }
            }
        }

        public ICommand ExploreExe {
            get;
            set;
        }

        /// <summary>
        /// Program cards always report active, and assignments are ignored.
        /// </summary>
        public override bool IsActive {
            get {
                return true;
            }
            set {
                return;
            }
        }

        /// <summary>
        /// Created on first use and cached, so every caller gets the same page.
        /// </summary>
        public override UserControl View {
            get {
                if (InternalView == null) {
                        InternalView = new PageWorkflowCmd(this);
                    }

                    return InternalView;
                }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected void OnPropertyChanged() {
            PropertyChanged?.Invoke( this, new PropertyChangedEventArgs( Settings.Default.Empty ) );
        }

        /// <summary>
        /// Identity depends on Setting alone, and GetHashCode uses the same value, so the two agree
        /// for hashed collections.
        /// </summary>
        public override bool Equals(object obj) {
            var viewModel = obj as WorkflowCmdViewModel;
            return viewModel != null &&
                   EqualityComparer<Setting>.Default.Equals(this.Setting, viewModel.Setting);
        }

        public override int GetHashCode() {
            return 476229635 + EqualityComparer<Setting>.Default.GetHashCode(this.Setting);
        }

        /// <summary>
        /// Each read returns a new delegate that forwards a key to the localization lookup.
        /// </summary>
        public Func<string, string> TranslatorProxy {
            get {
                return delegate (string proxyFuncParam) {
                    return Localization.PublicVoidProxyElements.Peek(proxyFuncParam);
                };
            }
        }

        public string LocalizedTitle { get { return Localization.PublicVoidProxyElements.Peek(Settings.Default.WorkflowCmdTitle); } }
    }
}
