using System.Collections;
using System.Collections.Generic;

namespace GarreBex.Util
{
    /// <summary>
    /// A list of items that raises ListChanged whenever an item is added or removed or the list is
    /// cleared.
    /// </summary>
    public class MCollection<T> : IEnumerable<T>
    {
        private readonly List<T> list = new List<T>();

        public event MCollectionEventHandler ListChanged;

        public MCollection()
        {
        }

        public int Count
        {
            get { return this.list.Count; }
        }

        public T this[int index]
        {
            get { return this.list[index]; }
        }

        /// <summary>
        /// The items as a non-generic list, for code that walks any list of nodes; changes made
        /// through it raise no ListChanged.
        /// </summary>
        public IList List
        {
            get { return this.list; }
        }

        public void Add(T item)
        {
            this.list.Add(item);
            this.OnListChanged();
        }

        public bool Remove(T item)
        {
            bool removed = this.list.Remove(item);

            if (removed)
            {
                this.OnListChanged();
            }

            return removed;
        }

        public void Clear()
        {
            if (this.list.Count > 0)
            {
                this.list.Clear();
                this.OnListChanged();
            }
        }

        public bool Contains(T item)
        {
            return this.list.Contains(item);
        }

        public IEnumerator<T> GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return this.list.GetEnumerator();
        }

        protected virtual void OnListChanged()
        {
            if (this.ListChanged != null)
            {
                this.ListChanged(this, new MCollectionEventArgs());
            }
        }
    }
}
