/*
 * A Freezable that takes on the data context of the element whose resources hold it. It does this
 * by binding its own DataContext property, which lets objects outside the visual tree bind to that
 * context.
 */
using System.Windows;
using System.Windows.Data;

namespace AddinRibbon.WPF
{
    using
        global::System.Windows;
    using
        global::System.Windows.Data;

    public class DataContextSpy : Freezable
    {
        public static readonly DependencyProperty DataContextProperty = FrameworkElement.DataContextProperty.AddOwner(
            typeof(DataContextSpy));

        public DataContextSpy()
        {
            // A Binding with no path binds to the inherited DataContext itself.
            BindingOperations.SetBinding(this, DataContextProperty, new Binding());
        }

        public object DataContext
        {
            get => GetValue(DataContextProperty);
            set => SetValue(DataContextProperty, value);
        }

        protected override Freezable CreateInstanceCore()
        {
            return new DataContextSpy();
        }
    }
}
