/*
 * Base class for WPF inspector panels, with virtual hooks for customizing text, readiness, focus
 * and commit that default to no-ops or true. It also has a Skip flag that raises change
 * notifications when its value changes. Language wraps a CultureInfo for display in lists.
 */
using AddinRibbon.Utils;
using System.ComponentModel;
using System.Windows.Controls;

namespace AddinRibbon.UA
{

    public struct Language
    {
        public System.Globalization.CultureInfo Culture { get; internal set; }

        /// <summary>
        /// Name shows the culture's native name, while ToString shows its display name, so the two
        /// can differ.
        /// </summary>
        public string Name => Culture.NativeName;

        public override string ToString()
        {
            return Culture.DisplayName;
        }
    }

    public class ObjectInspectorControl : UserControl, INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// An empty property name, the default, tells bindings that all properties may have
        /// changed.
        /// </summary>
        public void Notify(string Property = "")
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(Property));
        }

        public virtual void Customize(CustomResourceManager ResourceManager)
        {

        }

        public virtual bool Ready()
        {
            return true;
        }

        public virtual void FocusControl()
        {

        }

        public virtual void Commit()
        {

        }

        private bool InternalSkip = false;
        public virtual bool Skip
        {
            get { return InternalSkip; }
            set
            {
                // Notifies only on a real change, so setting the same value twice raises no event.
                if(value != InternalSkip)
                {
                    InternalSkip = value;
                    Notify(nameof(Skip));
                }
            }
        }

        /// <summary>
        /// True only when UIHelper.FindAncestor finds a UAWizardMain above this control.
        /// </summary>
        public bool HostedInWizard()
        {
            return UIHelper.FindAncestor<UAWizardMain>(this) != null;
        }

        public virtual string ElementName { get; protected set; }  = "uae-formfield";

    }
}
