/*
 * Declares an enumerable queue that also supports removing a given item, clearing the queue and
 * testing membership.
 */
using System.Collections.Generic;

namespace PELDEBEX.Library.CommonLibrary
{
    public interface IQueue<T> : IEnumerable<T>
    {
        int Count { get; }
        void Enqueue(T item);
        void Remove(T item);
        void Clear();
        T Dequeue();
        T Peek();
        bool Contains(T item);
    }
}
