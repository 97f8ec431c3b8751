/*
 * Implements the queue contract over a PowerCollections OrderedBag, which keeps its items sorted
 * and allows duplicates. The bag's order comes from a ReversedComparer built over either the
 * caller's comparer or the type's default comparer. Dequeue, Peek and enumeration all follow that
 * order, and Dequeue and Peek take or read the bag's first element. Two queues are equal when they
 * hold the same items in that sorted order, so insertion order never matters.
 */
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Wintellect.PowerCollections;

namespace PELDEBEX.Library.CommonLibrary
{
    public class PriorityQueue<T> : IQueue<T>
    {
        private readonly IComparer<T> comparer;
        private readonly OrderedBag<T> sortedQueue;
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PriorityQueue()
        {
            // Only a T that implements generic or non-generic IComparable gets
            // Comparer<T>.Default. Any other T fails here with InvalidOperationException, before
            // the bag is created.
            if (typeof(IComparable<T>).IsAssignableFrom(typeof(T))
                || typeof(IComparable).IsAssignableFrom(typeof(T)))
            {
                comparer = Comparer<T>.Default;
            }
            else
            {
                string s = $"The Comparable interfaces were not implemented in the type {typeof(T).FullName}.";
                throw new InvalidOperationException(s);
            }
            sortedQueue = new OrderedBag<T>(new ReversedComparer<T>(comparer));
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public PriorityQueue(IComparer<T> comparer)
        {
            this.comparer = comparer;
            this.sortedQueue = new OrderedBag<T>(new ReversedComparer<T>(comparer));
        }

        #region IQueue<T> Members
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public void Enqueue(T item)
        {
            // The bag slots the item into its sorted position, and an equal item already present
            // is kept alongside it.
            sortedQueue.Add(item);
        }
        
		[MethodImpl(MethodImplOptions.NoInlining)]
		public void Remove(T item)
        {
            // Removes one matching copy. OrderedBag reports a missing item by returning false
            // rather than throwing, and that result is dropped here.
            sortedQueue.Remove(item);

        }

        [MethodImpl(MethodImplOptions.NoInlining)]
		public void Clear()
        {
            sortedQueue.Clear();
        }		
		
        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Dequeue()
        {
            // The count check gives a named InvalidOperationException on an empty queue before
            // RemoveFirst is reached.
            if (Count == 0) throw new InvalidOperationException("EmptyPriorityQueue");
            return sortedQueue.RemoveFirst(); //deques the first element & remove it from the bag
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public T Peek()
        {
            if (Count == 0) throw new InvalidOperationException("EmptyPriorityQueue");

            return sortedQueue.GetFirst();
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
		public bool Contains(T item)
        {
            return sortedQueue.Contains(item);
        }
        [MethodImpl(MethodImplOptions.NoInlining)]
        public IEnumerator<T> GetEnumerator()
        {
            return sortedQueue.GetEnumerator();
        }
        #endregion

        public int Count
        {
            [MethodImpl(MethodImplOptions.NoInlining)]
            get { return sortedQueue.Count; }
        }
        
        [MethodImpl(MethodImplOptions.NoInlining)]
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(this, obj)) return true;
            if (ReferenceEquals(obj, null)) return false;
            if (obj.GetType() != GetType()) return false;

            PriorityQueue<T> other = (PriorityQueue<T>) obj;
            // The counts must match before the index loop, so indexing the other queue never runs
            // past its end. Example: a queue fed 2 then 1 and another fed 1 then 2 hold the same
            // sorted sequence, so they compare equal.
            if (other.Count != Count) return false;

            for (int i = 0; i < Count; i++)
            {
                if (sortedQueue[i].Equals(other.sortedQueue[i]) == false) return false;
            }

            return true;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator ==(PriorityQueue<T> obj1, PriorityQueue<T> obj2)
        {
            if (ReferenceEquals(obj1, obj2)) return true;
            // The reference check above already covers the case where both sides are null. If only
            // one side is null the queues are unequal, so Equals is only ever called on a non-null
            // receiver.
            if (ReferenceEquals(obj1, null) || ReferenceEquals(obj2, null)) return false;

            return obj1.Equals(obj2);
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public static bool operator !=(PriorityQueue<T> obj1, PriorityQueue<T> obj2)
        {
            return (obj1 == obj2) == false;
        }

        [MethodImpl(MethodImplOptions.NoInlining)]
        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals, because equal queues can be built in
            // different insertion orders.
            return 0;
        }

        #region IEnumerable Members

        [MethodImpl(MethodImplOptions.NoInlining)]
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
        {
            return this.GetEnumerator();
        }

        #endregion
    }
}
