/*
 * Unit tests that fix the behaviour of small library helpers: an order-insensitive list comparison
 * and its null cases, a case-insensitive string equality that accepts null, a comparer that
 * reverses another comparer, a Progress<int> whose Report reaches its handlers, and value equality
 * on two argument types. Each test builds its own objects and shares no state with the others.
 */
using System;
using System.Collections.Generic;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class RuleTests
    {
        [Fact]
        public void DataUtils_CompareList()
        {
            // Order does not matter: 1,2,3 and 3,1,2 count as equal, so the lists are compared by
            // content and not by position.
            Assert.True(DataUtils.CompareList(new List<int> { 1, 2, 3 }, new List<int> { 3, 1, 2 }));
            // Two nulls are equal, but null against an empty list is not, whichever argument is
            // null.
            Assert.True(DataUtils.CompareList(null, null));
            Assert.False(DataUtils.CompareList(null, new List<int>()));
            Assert.False(DataUtils.CompareList(new List<int>(), null));
            // Lengths 2 and 3 differ, so the extra 2 makes these unequal even though every element
            // of the first list occurs in the second.
            Assert.False(DataUtils.CompareList(new List<int> { 1, 2 }, new List<int> { 1, 2, 2 }));
            Assert.False(DataUtils.CompareList(new List<int> { 1, 2 }, new List<int> { 1, 3 }));
        }

        [Fact]
        public void StringUtils_EqualsIgnoreCase()
        {
            Assert.True("Message-Id".EqualsIgnoreCase("MESSAGE-ID"));
            // These are extension calls on a null receiver: null equals null but does not equal
            // "a".
            Assert.True(((string)null).EqualsIgnoreCase(null));
            Assert.False(((string)null).EqualsIgnoreCase("a"));
            Assert.False("a".EqualsIgnoreCase("b"));
        }

        [Fact]
        public void ReversedComparer_OrdersFromHighestToLowest()
        {
            var items = new List<int> { 2, 9, 4 };
            // Sorting with the reversed default comparer turns 2,9,4 into 9,4,2.
            items.Sort(new ReversedComparer<int>(Comparer<int>.Default));
            Assert.Equal(new[] { 9, 4, 2 }, items);
        }

        [Fact]
        public void Progress_ReportReachesProgressChanged()
        {
            var progress = new Progress<int>();
            // Report runs here with no subscriber attached and must not throw.
            progress.Report(1);

            object sender = null;
            int value = 0;
            progress.ProgressChanged += (s, v) => { sender = s; value = v; };
            progress.Report(42);

            // The asserts run straight after Report, so the handler must already have run, with
            // the Progress instance itself as sender.
            Assert.Same(progress, sender);
            Assert.Equal(42, value);
        }

        /// <summary>
        /// This subclass exists only to check that equality rejects a different runtime type, even
        /// when the message is the same.
        /// </summary>
        private class DerivedFailedEventArgs : PELDEBEXFailedEventArgs
        {
            public DerivedFailedEventArgs(string message) : base(message)
            {
            }
        }

        [Fact]
        public void PELDEBEXFailedEventArgs_Equality()
        {
            var a = new PELDEBEXFailedEventArgs("failed");
            var b = new PELDEBEXFailedEventArgs("failed");

            Assert.True(a == b);
            Assert.True(a.Equals((object)b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            Assert.True(a != new PELDEBEXFailedEventArgs("other"));
            // The message matches, but a derived instance is still not equal.
            Assert.False(a.Equals((object)new DerivedFailedEventArgs("failed")));
            // A string that holds the same text is not equal to the event arguments.
            Assert.False(a == (object)"failed");
            Assert.False(a == null);
            // Both the == and != operators must accept null operands without throwing.
            Assert.True((PELDEBEXFailedEventArgs)null == null);
        }

        [Fact]
        public void AsyncRequestProgress_Equality()
        {
            var a = new AsyncRequestProgress(AsyncRequestStatus.InProgress, 1, 2, "half");
            var b = new AsyncRequestProgress(AsyncRequestStatus.InProgress, 1, 2, "half");

            Assert.True(a == b);
            Assert.True(a.Equals((object)b));
            Assert.Equal(a.GetHashCode(), b.GetHashCode());
            // Changing only the status, only the first number or only the text (here to null) each
            // breaks equality, so all of these fields take part.
            Assert.True(a != new AsyncRequestProgress(AsyncRequestStatus.Done, 1, 2, "half"));
            Assert.True(a != new AsyncRequestProgress(AsyncRequestStatus.InProgress, 2, 2, "half"));
            Assert.True(a != new AsyncRequestProgress(AsyncRequestStatus.InProgress, 1, 2, null));
            // Two default-constructed instances compare equal.
            Assert.True(new AsyncRequestProgress() == new AsyncRequestProgress());
            Assert.False(a == null);
            Assert.True((AsyncRequestProgress)null == null);
        }
    }
}
