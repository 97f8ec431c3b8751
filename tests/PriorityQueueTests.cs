/*
 * Checks that PriorityQueue hands out the greatest item first, whether by default or by a given
 * comparer. It also checks that the queue throws when empty or built for a type it cannot compare,
 * removes one of several equal items at a time, and compares queues by their items.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class PriorityQueueTests
    {
        [Fact]
        public void Queue_GivesTheGreatestFirst()
        {
            var queue = new PriorityQueue<int>();
            foreach (int item in new[] { 3, 1, 4, 1, 5 })
                queue.Enqueue(item);

            Assert.Equal(5, queue.Peek());
            Assert.Equal(5, queue.Dequeue());
            // ToArray lists the items in dequeue order, greatest first, and keeps the duplicate 1.
            Assert.Equal(new[] { 4, 3, 1, 1 }, queue.ToArray());
            Assert.Equal(4, queue.Count);
            Assert.True(queue.Contains(3));
            queue.Clear();
            Assert.Equal(0, queue.Count);
        }

        [Fact]
        public void EmptyQueue_Throws()
        {
            var queue = new PriorityQueue<int>();
            Assert.Throws<InvalidOperationException>(() => queue.Dequeue());
            Assert.Throws<InvalidOperationException>(() => queue.Peek());
        }

        [Fact]
        public void TypeWithoutIComparable_ThrowsWhenBuilt()
        {
            // object does not implement IComparable, so with no comparer the constructor throws at
            // once rather than on the first Enqueue.
            Assert.Throws<InvalidOperationException>(() => new PriorityQueue<object>());
        }

        [Fact]
        public void Remove_TakesOneOfTwoEqualItems()
        {
            var queue = new PriorityQueue<int>();
            queue.Enqueue(2);
            queue.Enqueue(2);
            queue.Enqueue(1);

            queue.Remove(2);
            Assert.Equal(new[] { 2, 1 }, queue.ToArray());
            queue.Remove(2);
            Assert.False(queue.Contains(2));
            // Removing 2 a third time, when none is left, does not throw and leaves the single 1.
            queue.Remove(2);
            Assert.Equal(1, queue.Count);
        }

        [Fact]
        public void OwnComparer_IsFollowed_AndEqualItemsKeepTheirOrder()
        {
            var byLength = new PriorityQueue<string>(Comparer<string>.Create((a, b) => a.Length.CompareTo(b.Length)));
            foreach (string item in new[] { "bb", "a", "cccc", "dd" })
                byLength.Enqueue(item);

            // Equal lengths keep their insertion order, so bb comes before dd, and the longest
            // string comes first.
            Assert.Equal(new[] { "cccc", "bb", "dd", "a" }, byLength.ToArray());
            // Contains matches by the comparer, so any two-letter string counts as found.
            Assert.True(byLength.Contains("xx"));
        }

        [Fact]
        public void QueuesWithTheSameItems_AreEqual()
        {
            var a = new PriorityQueue<int>();
            var b = new PriorityQueue<int>();
            foreach (int item in new[] { 1, 2, 3 })
            {
                a.Enqueue(item);
                // b gets the same items in reverse order. Equality depends only on the items held,
                // so a == b holds until b gains a fourth item.
                b.Enqueue(4 - item);
            }

            Assert.True(a == b);
            Assert.True(a.Equals(b));
            b.Enqueue(0);
            Assert.True(a != b);
        }
    }
}
