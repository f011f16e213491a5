using System.Collections.ObjectModel;

namespace BrewerUI.Utils
{
    /// <summary>
    /// Always keeps one special item created in the constructor; plain items are inserted before
    /// the last position.
    /// </summary>
    public class SpecialObservableCollection<T> : ObservableCollection<T> where T : ISpecialObject, new()
    {
        public SpecialObservableCollection() : base()
        {
            var item = new T()
            {
                IsSpecial = true
            };

            base.Add(item);
        }

        public SpecialObservableCollection(ObservableCollection<T> items) : this()
        {
            foreach (var item in items)
            {
                Add(item);
            }
        }

        public new void Add(T item)
        {
            if (item is ISpecialObjectSkipN)
            {
                var N = ((ISpecialObjectSkipN)item).N;

                if ((this.Count - N) < 0)
                {
                    // A skip count larger than the list places the item right after the first
                    // entry.
                    base.Insert(1, item);
                }
                else
                {
                    base.Insert(this.Count - N, item);
                }
            }
            else
            {
                // Inserting at Count - 1 keeps the last element, the special item at start, at the
                // end.
                base.Insert(this.Count - 1, item);
            }
        }
    }
}
