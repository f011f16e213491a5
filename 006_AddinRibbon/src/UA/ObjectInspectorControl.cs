/*
 * Base WPF control for one wizard page: subclasses override Customize to load localized text,
 * Ready to report whether input is complete, and FocusControl and Commit to move focus and push
 * values back; Notify raises PropertyChanged for listeners.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using AddinRibbon.Utils;
using App.Strings;

namespace AddinRibbon.UA
{
    public class ObjectInspectorControl : UserControl, INotifyPropertyChanged
    {
        private string InternalElementName = StringTable.Text333();

        public event PropertyChangedEventHandler PropertyChanged;
        public virtual void Customize(CustomResourceManager ResourceManager) { }

        public virtual bool Ready() { return true; }

        public virtual void FocusControl() { }

        public virtual void Commit() { }

        public void Notify(string Property = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Property));
        }

        bool _skip = false;
        public virtual bool Skip {
            get { return _skip; }
            set {
                    // Assigning the current value again raises no notification.
                    if (value == _skip) return;
                    _skip = value; Notify(StringTable.Text332()); }
        }

        public virtual string ElementName
        {
            get { return InternalElementName; }
            protected set { InternalElementName = value; }
        }

        public bool HostedInWizard()
        {
            return UIHelper.FindAncestor<UAWizardMain>(this) != null;
        }
    }
}
