/*
 * Abstract base for wizard pages, plus designer support for that abstract type. A page reports
 * whether it is complete, may ask to be skipped, can run an action, and tells the wizard about
 * changes through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace AddinRibbon
{
    /// <summary>
    /// Substitutes TBase whenever TAbstract is reflected on or created, so a designer can
    /// instantiate a type derived from an abstract base; every other type goes to the provider
    /// already registered for TAbstract.
    /// </summary>
    public class AbstractControlDescriptionProvider<TAbstract, TBase> : TypeDescriptionProvider
    {
        public AbstractControlDescriptionProvider() :
            base(TypeDescriptor.GetProvider(typeof(TAbstract)))
        { }

        public override Type GetReflectionType(Type objectType, object instance)
        {
            if (objectType == typeof(TAbstract))
                return typeof(TBase);
            return base.GetReflectionType(objectType, instance);
        }

        public override object CreateInstance(IServiceProvider provider, Type objectType, Type[] argTypes, object[] args)
        {
            if (objectType == typeof(TAbstract))
                objectType = typeof(TBase);
            return base.CreateInstance(provider, objectType, argTypes, args);
        }
    }

    [TypeDescriptionProvider(typeof(AbstractControlDescriptionProvider<UAWizardPage, UserControl>))]
    public abstract class UAWizardPage : UserControl, INotifyPropertyChanged
    {
        /// <summary>
        /// Each page must report this; Ignore defaults to false and ExecuteAction to doing nothing.
        /// </summary>
        public abstract bool Completed { get; }
        public virtual bool Ignore { get { return false; } }
        public virtual void ExecuteAction()
        {
            //Do Nothing
        }
        
        public event PropertyChangedEventHandler PropertyChanged;
        public void NotifyWizard()
        {
            // An empty property name means, by the INotifyPropertyChanged convention, that all
            // properties may have changed; nothing happens when no one subscribes.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(""));
        }
    }
}
