/*
 * Lets resources that sit outside the visual tree reach the DataContext in scope: a Freezable with
 * a path-less Binding on a DataContext property that it borrows from FrameworkElement.
 */
using System.Windows;
using System.Windows.Data;

namespace AddinRibbon.WPF
{
    public class DataContextSpy : Freezable
    {
        public DataContextSpy()
        {
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }

        /// <summary>
        /// AddOwner reuses the existing DataContext property and its inherited value rather than
        /// registering a new one.
        /// </summary>
        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(typeof(DataContextSpy));

        public object DataContext
        {
            get { return GetValue(DataContextProperty); }
            set { SetValue(DataContextProperty, value); }
        }

        /// <summary>
        /// Freezable needs this to create new instances when it clones.
        /// </summary>
        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}
