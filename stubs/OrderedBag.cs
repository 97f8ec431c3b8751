// Stand-in for OrderedBag<T> of Wintellect's PowerCollections, which NuGet does not serve here.
// A list kept sorted by the comparer, with only the members that PriorityQueue calls.
using System;
using System.Collections;
using System.Collections.Generic;

namespace Wintellect.PowerCollections
{
    public class OrderedBag<T> : IEnumerable<T>
    {
        private readonly List<T> items = new List<T>();
        private readonly IComparer<T> comparer;

        public OrderedBag(IComparer<T> comparer)
        {
            this.comparer = comparer;
        }

        public int Count
        {
            get { return items.Count; }
        }

        public T this[int index]
        {
            get { return items[index]; }
        }

        public void Add(T item)
        {
            // Inserted after every item that compares equal, so equal items keep the order they
            // were added in.
            int low = 0, high = items.Count;
            while (low < high)
            {
                int middle = (low + high) / 2;
                if (comparer.Compare(items[middle], item) <= 0)
                    low = middle + 1;
                else
                    high = middle;
            }
            items.Insert(low, item);
        }

        public bool Remove(T item)
        {
            int index = IndexOf(item);
            if (index < 0)
                return false;
            items.RemoveAt(index);
            return true;
        }

        public bool Contains(T item)
        {
            return IndexOf(item) >= 0;
        }

        public void Clear()
        {
            items.Clear();
        }

        public T GetFirst()
        {
            if (items.Count == 0)
                throw new InvalidOperationException("The collection is empty.");
            return items[0];
        }

        public T RemoveFirst()
        {
            T first = GetFirst();
            items.RemoveAt(0);
            return first;
        }

        public IEnumerator<T> GetEnumerator()
        {
            return items.GetEnumerator();
        }

        IEnumerator IEnumerable.GetEnumerator()
        {
            return GetEnumerator();
        }

        private int IndexOf(T item)
        {
            return items.FindIndex(x => comparer.Compare(x, item) == 0);
        }
    }
}
