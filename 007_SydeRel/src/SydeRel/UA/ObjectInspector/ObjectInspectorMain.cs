/*
 * Hosts the inspector pane for one Word window. The control binds to itself, so the XAML
 * ContentControl shows CurrentControl. Whenever a selection change reaches SelectionChange, it
 * commits the outgoing control, builds a new one from the selection, localizes it, and raises
 * PropertyChanged so the binding swaps the view. The window handle given to the constructor
 * filters out selections that belong to other windows. The constructor calls Connect with the
 * starting selection, and Dispose calls Disconnect at most once, guarded by Disposed.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using ma;
using Word = Microsoft.Office.Interop.Word;
using AddinRibbon.Utils;

namespace SydeRel.UA.ObjectInspector
{
    public partial class ObjectInspectorMain : UserControl, System.ComponentModel.INotifyPropertyChanged, IDisposable
    {
        private int WindowHwnd;
        public event System.ComponentModel.PropertyChangedEventHandler PropertyChanged;
        private bool HighContrast => SystemParameters.HighContrast;

        public AddinRibbon.UA.ObjectInspectorControl CurrentControl { get; set; }
        private ObjectInspectorControlNone EmptyPage = new ObjectInspectorControlNone();

        private CustomResourceManager ResourceManager;
        private string Version;
        private bool MustStealFocus;
        private ThemeUtils.Theme CurrentTheme { get; set; }
        private bool Connected;


        /// <summary>
        /// DataContext is set before InitializeComponent so the Content binding on CurrentControl
        /// resolves against this instance as soon as the XAML is loaded.
        /// </summary>
        public ObjectInspectorMain(int WindowHwnd, Word.Selection Selection, CustomResourceManager ResourceManager, string Version)
        {
            this.WindowHwnd = WindowHwnd;
            this.ResourceManager = ResourceManager;
            this.Version = Version;          
            DataContext = this;

            InitializeComponent();
            this.Connect(Selection);
        }

        private void SelectionChange(Word.Selection Selection)
        {                  
            try
            {
                // A null selection skips the window check and goes on to Parse. A selection whose
                // document's active window has a different handle belongs to another pane and is
                // ignored before anything is committed.
                if (Selection != null && WindowHwnd != Selection.Document.ActiveWindow.Hwnd)
                {
                    return;
                }
                this.CurrentControl?.Commit();

                this.CurrentControl = this.Parse(Selection);

                // MustStealFocus is one-shot: focus moves into the new control once that control
                // has loaded, then the flag is cleared so later selections leave focus where it
                // is.
                if (this.CurrentControl != null && MustStealFocus)
                {
                    this.CurrentControl.Loaded += (Sender, Event) => CurrentControl.FocusControl();
                    MustStealFocus = false;
                }

                this.CurrentControl?.Customize(this.ResourceManager);
                this.NotifyChange(nameof(this.CurrentControl));
            }
            catch (Exception exError)
            {
                // With a real selection the failure is logged as an error that includes the
                // exception text; with a null selection only a fixed warning is logged.
                if (Selection != null)
                {
                    QuickLogger.LogError(string.Format(ma.Constant_Strings.ERROR_OBJECT_INSPECTOR, exError));
                }
                else
                {
                    QuickLogger.LogWarning(ma.Constant_Strings.WARNING_WORD_OBJECT_INSPECTOR);
                }
            }
        }

        public void NotifyChange(string Property = "")
        {
            // The default empty property name tells WPF bindings that every property on this
            // object may have changed.
            PropertyChanged?.Invoke(this, new System.ComponentModel.PropertyChangedEventArgs(Property));
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected bool Disposed;

        /// <summary>
        /// Disconnect runs only when Disposing is true, and at most once in total, because Disposed
        /// is set after the first call and makes later calls return early.
        /// </summary>
        protected virtual void Dispose(bool Disposing)
        {
            if (Disposed)
            {
                return;
            }

            if (Disposing)
            {
                Disconnect();
            }

            Disposed = true;
        }

        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            WizardContent.Focus();
        }
    }
}
