/*
 * Abstract base for wizard pages; designer support for that abstract type comes from
 * SydeRel.AbstractControlDescriptionProvider (NeoUAWizardPage.cs). A page reports
 * whether it is complete, may ask to be skipped, can run an action, and tells the wizard about
 * changes through PropertyChanged.
 */
using System;
using System.ComponentModel;
using System.Windows.Controls;

namespace AddinRibbon
{
    [TypeDescriptionProvider(typeof(SydeRel.AbstractControlDescriptionProvider<UAWizardPage, UserControl>))]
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
