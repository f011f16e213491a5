/*
 * Base of the view models: raises PropertyChanged for one property, or for all of them with an
 * empty name.
 */
using System.ComponentModel;
using System.Runtime.CompilerServices;

namespace BrewerUI
{
    public abstract class ViewModelBase : INotifyPropertyChanged
    {
        public event PropertyChangedEventHandler PropertyChanged;

        public void OnPropertyChanged([CallerMemberName] string PropertyName = null)
        {
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(PropertyName));
        }

        /// <summary>
        /// The page's title and description, where a settings page shows them.
        /// </summary>
        public virtual string LocalizedTitle => null;

        public virtual string LocalizedDescription => null;

        public void NotifyAllPropertiesHaveChanged()
        {
            OnPropertyChanged(string.Empty);
        }
    }
}
