/*
 * Observable collection that starts with one item marked IsSpecial and inserts ordinary items just
 * before the last element, which keeps the special item last; items implementing
 * ISpecialObjectSkipN go N slots from the end instead.
 */
using System.Collections.ObjectModel;

namespace BrewerUI
{
    public class SpecialObservableCollection<T> : ObservableCollection<T> where T : ISpecialObject, new()
    {
        public SpecialObservableCollection()
        {
            var special = new T();
            special.IsSpecial = true;
            base.Add(special);
        }

        public SpecialObservableCollection(ObservableCollection<T> items) : this()
        {
            foreach (var item in items)
            {
                this.Add(item);
            }
        }

        /// <summary>
        /// Hides the base Add, so only calls through this type follow this order; e.g. [A, S] with
        /// N = 1 gives [A, X, S], and if Count is less than N the item goes to index 1.
        /// </summary>
        public new void Add(T item)
        {
            if (item is ISpecialObjectSkipN)
            {
                int n = (item as ISpecialObjectSkipN).N;
                if (this.Count - n < 0)
                {
                    base.Insert(1, item);
                    return;
                }
                base.Insert(this.Count - n, item);

            } else
            {
                base.Insert(this.Count - 1, item);
            }

        }
    }
}
