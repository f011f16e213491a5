/*
 * Base type for the wizard pages, plus a designer helper. Each page exposes a Title, a Completed
 * flag and an optional Ignore flag, and reacts to ActivatePage and ExecuteAction. A page calls
 * NotifyWizard so that a listener on PropertyChanged can re-read its state.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace SydeRel
{
    /// <summary>
    /// Description provider that reports TBase in place of TAbstract, so the Windows Forms designer
    /// can create an instance for the abstract page type, which it cannot construct directly.
    /// </summary>
    public class AbstractControlDescriptionProvider<TAbstract, TBase>
                : TypeDescriptionProvider
    {
        public AbstractControlDescriptionProvider()
            : base(TypeDescriptor.GetProvider(typeof(TAbstract)))
        { }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            if (objectType == typeof(TAbstract))
                return typeof(TBase);

            return base.GetReflectionType(objectType, instance);
        }

        public override object CreateInstance(IServiceProvider provider,
                    Type objectType, Type[] argTypes, object[] args)
        {
            if (objectType == typeof(TAbstract))
                objectType = typeof(TBase);

            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }

    [TypeDescriptionProvider(typeof(AbstractControlDescriptionProvider<NeoUAWizardPage, UserControl>))]
    public abstract class NeoUAWizardPage : UserControl, INotifyPropertyChanged
    {
        public abstract string Title { get; internal set; }

        public virtual bool Ignore { get; internal set; } 
        public abstract bool Completed { get; internal set; }
        public virtual void ActivatePage() { }
        public virtual void ExecuteAction() { }

        public event PropertyChangedEventHandler PropertyChanged;

        public void NotifyWizard()
        {
            // An empty property name signals that any property of the page may have changed.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
        }
    }
}
