using System.Collections.Generic;
using System.Linq;

namespace BrewerUI.Utils
{
    /// <summary>
    /// Last-in-first-out list guarded by DataLock; Promote moves an existing item back to the top
    /// so it is popped next.
    /// </summary>
    public class PriorityStack<T>
    {
        public bool IsEmpty()
        {
            lock (DataLock)
            {
                return this.Storage.Count == 0;
            }
        }

        /// <summary>
        /// Throws on an empty stack, as Last() does; check IsEmpty first.
        /// </summary>
        public T Pop()
        {
            lock (DataLock)
            {
                var Item = this.Storage.Last();

                // Remove takes the first equal node, so with duplicate items it can drop an older
                // copy rather than the last one.
                this.Storage.Remove(Item);

                return Item;
            }
        }

        public IList<T> Pop(int Count)
        {
            lock (DataLock)
            {
                var Items = new List<T>();

                // Stops at whichever runs out first; Pop(5) on three items returns those three,
                // top first.
                while (this.Storage.Count > 0 && Count-- > 0)
                {
                    var Item = this.Storage.Last();

                    this.Storage.Remove(Item);

                    Items.Add(Item);
                }

                return Items;
            }
        }

        public T Peek()
        {
            lock (DataLock)
            {
                return this.Storage.Last();
            }
        }

        /// <summary>
        /// Takes no lock, so only call it where no other thread can use the stack at the same time.
        /// </summary>
        public void UnlockedPush(T Item)
        {
            this.Storage.AddLast(Item);
        }

        public void Push(T Item)
        {
            lock (DataLock)
            {
                this.Storage.AddLast(Item);
            }
        }

        public void Push(IEnumerable<T> Items)
        {
            lock (DataLock)
            {
                foreach (var Item in Items)
                {
                    this.Storage.AddLast(Item);
                }
            }
        }

        public void Promote(T Item)
        {
            lock (DataLock)
            {
                if (this.Storage.Remove(Item))
                {
                    this.Storage.AddLast(Item);
                }
            }
        }

        /// <summary>
        /// The sequence is read after the lock is released, so it is not protected against later
        /// pushes.
        /// </summary>
        public IEnumerable<T> AsEnumerable()
        {
            lock (DataLock)
            {
                return Storage.AsEnumerable();
            }
        }

        public void Reverse()
        {
            lock (DataLock)
            {
                this.Storage = new LinkedList<T>(Storage.Reverse());
            }
        }

        private readonly object DataLock = new object();

        private LinkedList<T> Storage = new LinkedList<T>();
    }
}
