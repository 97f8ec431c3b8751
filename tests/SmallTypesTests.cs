/*
 * Tests for a timed lock, pooled buffer objects, a directory wrapper and progress event arguments.
 * OnOtherThread runs each contested lock attempt on a separate thread, so that it competes with
 * the lock that the test thread already holds.
 */
using System;
using System.IO;
using System.Threading;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class SmallTypesTests
    {
        /// <summary>
        /// Runs the action on a new thread and returns the exception it threw, or null if it threw
        /// none. The 10-second join fails the test instead of hanging the run.
        /// </summary>
        private static Exception OnOtherThread(Action action)
        {
            Exception error = null;
            var thread = new Thread(() =>
            {
                try { action(); }
                catch (Exception x) { error = x; }
            });
            thread.Start();
            Assert.True(thread.Join(TimeSpan.FromSeconds(10)));
            return error;
        }

        [Fact]
        public void TimedLock_DisposeReleases_AndAHeldLockTimesOut()
        {
            var gate = new object();
            using (TimedLock.Lock(gate))
            {
                // While the test thread holds the gate, a 50 ms attempt from another thread must
                // end in LockTimeoutException.
                Assert.IsType<LockTimeoutException>(OnOtherThread(() => TimedLock.Lock(gate, TimeSpan.FromMilliseconds(50))));
            }
            // Once the using block has disposed the lock, another thread acquires it within one
            // second and releases it.
            Assert.Null(OnOtherThread(() => TimedLock.Lock(gate, TimeSpan.FromSeconds(1)).Dispose()));
        }

        [Fact]
        public void BufferObj_UseReleaseAndCompare()
        {
            var small = new BufferObj(16);
            var large = new BufferObj(32);
            // Each instance gets its own Id, and Length is the size passed in.
            Assert.NotEqual(small.Id, large.Id);
            Assert.Equal(16, small.Length);

            small.UseBuffer("equipment-1", true);
            Assert.True(small.InUse);
            Assert.Equal("equipment-1", small.ExternalId);
            Assert.True(small.AutoRelease);
            // ReleaseBuffer clears InUse, ExternalId and AutoRelease together.
            small.ReleaseBuffer();
            Assert.False(small.InUse);
            Assert.Null(small.ExternalId);
            Assert.False(small.AutoRelease);
            small.UseBuffer("equipment-2", false);
            // Count is 2 after two uses, so ReleaseBuffer does not reset it.
            Assert.Equal(2, small.Count);

            // Ordering follows size: 16 comes before 32, and two 16-byte buffers compare as 0 even
            // though their Ids differ.
            Assert.True(small.CompareTo(large) < 0);
            Assert.True(large.CompareTo(small) > 0);
            Assert.Equal(0, small.CompareTo(new BufferObj(16)));
        }

        [Fact]
        public void DirectoryProxy_CreatesListsAndDeletes()
        {
            IDirectory directory = new DirectoryProxy();
            // A random temporary root keeps runs apart, and the finally block deletes it
            // recursively.
            string root = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string sub = Path.Combine(root, "sub");
            try
            {
                // The missing root is created along with its "sub" child.
                directory.CreateDirectory(sub);
                File.WriteAllText(Path.Combine(root, "file.txt"), "x");

                Assert.True(directory.Exists(sub));
                // Both listings return full paths, and they keep directories and files apart.
                Assert.Equal(new[] { sub }, directory.GetDirectories(root));
                Assert.Equal(new[] { Path.Combine(root, "file.txt") }, directory.GetFiles(root));
                directory.Delete(sub);
                Assert.False(directory.Exists(sub));
                // A second Delete on a directory that is already gone must not throw.
                directory.Delete(sub);
            }
            finally
            {
                Directory.Delete(root, true);
            }
        }

        [Fact]
        public void ProgressEventArgs_Equality()
        {
            // Equality depends on both the number and the text, as the two != checks show.
            var half = new ProgressEventArgs(50, "half");

            Assert.True(half == new ProgressEventArgs(50, "half"));
            Assert.True(half.Equals((object)new ProgressEventArgs(50, "half")));
            Assert.Equal(half.GetHashCode(), new ProgressEventArgs(50, "half").GetHashCode());
            Assert.True(half != new ProgressEventArgs(60, "half"));
            Assert.True(half != new ProgressEventArgs(50, "other"));
            Assert.False(half == null);
            Assert.True((ProgressEventArgs)null == null);
        }
    }
}
