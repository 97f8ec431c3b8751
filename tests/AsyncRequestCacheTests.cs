/*
 * Checks the request life cycle through the cache's public calls: progress seen while the action
 * runs, results from EndRun, a cancel before and after the result, an action that throws, unknown
 * ids, ageing with a clock the test sets, and Start and Stop. The tests poll GetProgress through
 * WaitFor instead of sleeping for a fixed time. They hold an action inside its run with a
 * ManualResetEventSlim until the test has checked what it needs.
 */
using System;
using System.Diagnostics;
using System.Threading;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    /// <summary>
    /// The cache's dictionaries are static, so all of its tests stay in this one class, which
    /// xunit runs one test at a time.
    /// </summary>
    public class AsyncRequestCacheTests
    {
        /// <summary>
        /// A clock that changes only when the test assigns UtcNow. All three properties give the
        /// same value, so whichever one the cache reads, ageing follows only the test's steps.
        /// </summary>
        private class SetClock : IDateTime
        {
            public DateTime UtcNow { get; set; }
            public DateTime Now => UtcNow;
            public DateTime UtcNowTrimed => UtcNow;
        }

        /// <summary>
        /// Polls about every 10 ms and returns the progress that first met the condition. After 10
        /// seconds the assert fails and shows the last status and message, so a request that never
        /// finishes fails the test instead of hanging it.
        /// </summary>
        private static AsyncRequestProgress WaitFor(IAsyncRequestCache cache, Guid id, Func<AsyncRequestProgress, bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (true)
            {
                var progress = cache.GetProgress(id);
                if (condition(progress))
                    return progress;
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10), "Still " + progress.Status + ": " + progress.Message);
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void BeginRun_ReportsProgress_ThenEndRunReturnsTheResult()
        {
            IAsyncRequestCache cache = new AsyncRequestCache();
            var release = new ManualResetEventSlim();

            // The action reports 1 of 2 and then blocks, so the test can see that report while the
            // status is still InProgress, before Done replaces it.
            Guid id = cache.BeginRun<int, string>((total, progress, token) =>
            {
                progress.Report(new AsyncRequestProgress(AsyncRequestStatus.InProgress, 1, total, "first done"));
                release.Wait();
                return "all " + total;
            }, 2);

            var reported = WaitFor(cache, id, p => p.Current == 1);
            // The expected progress is a new object built by the test, so this assert passes only
            // if AsyncRequestProgress compares equal by its values.
            Assert.Equal(new AsyncRequestProgress(AsyncRequestStatus.InProgress, 1, 2, "first done"), reported);
            release.Set();
            WaitFor(cache, id, p => p.Status == AsyncRequestStatus.Done);
            Assert.Equal("all 2", cache.EndRun<string>(id));
        }

        [Fact]
        public void Cancel_GivesCancelled_AndEndRunStillReturnsTheValue()
        {
            var cache = new AsyncRequestCache();
            // The lambda reads id only after the token is cancelled, and that cancel comes after
            // BeginRun has returned and id has been assigned.
            Guid id = Guid.Empty;
            id = cache.BeginRun<int>((progress, token) =>
            {
                token.WaitHandle.WaitOne();
                // Return only once Cancel has stored Cancelling, so that Cancelled comes last.
                while (cache.GetProgress(id).Status != AsyncRequestStatus.Cancelling)
                    Thread.Sleep(10);
                return 7;
            });

            cache.Cancel(id);

            WaitFor(cache, id, p => p.Status == AsyncRequestStatus.Cancelled);
            // The action still returns after the cancel, and EndRun gives that value, 7, even
            // though the status is Cancelled.
            Assert.Equal(7, cache.EndRun<int>(id));
        }

        [Fact]
        public void CancelAfterTheResultIsStored_KeepsDoneAndTheResult()
        {
            var cache = new AsyncRequestCache();
            Guid id = cache.BeginRun<int>((progress, token) => 5);
            WaitFor(cache, id, p => p.Status == AsyncRequestStatus.Done);

            // The result is already stored here, so the test expects Cancel to leave the status at
            // Done and the result in place.
            cache.Cancel(id);

            Assert.Equal(AsyncRequestStatus.Done, cache.GetProgress(id).Status);
            Assert.Equal(5, cache.EndRun<int>(id));
        }

        [Fact]
        public void ActionThatThrows_GivesError_AndNoResult()
        {
            var cache = new AsyncRequestCache();
            Guid id = cache.BeginRun<int>((progress, token) => throw new InvalidOperationException("disk full"));

            var error = WaitFor(cache, id, p => p.Status != AsyncRequestStatus.InProgress);
            Assert.Equal(AsyncRequestStatus.Error, error.Status);
            Assert.Equal("disk full", error.Message);
            // A failed action stores no result, so EndRun throws with a message beginning Result
            // not ready.
            var x = Assert.Throws<InvalidOperationException>(() => cache.EndRun<int>(id));
            Assert.StartsWith("Result not ready", x.Message);
        }

        [Fact]
        public void UnknownId_IsNotFound()
        {
            var cache = new AsyncRequestCache();
            Guid unknown = Guid.NewGuid();

            Assert.Equal("Request not found.", Assert.Throws<InvalidOperationException>(() => cache.GetProgress(unknown)).Message);
            Assert.Equal("Request not found.", Assert.Throws<InvalidOperationException>(() => cache.EndRun<int>(unknown)).Message);
        }

        [Fact]
        public void Clean_RemovesDoneAfterAMinute_AndInProgressAfterAnHour()
        {
            // A fixed start lets the clock move in exact steps. The finished request is built at
            // start and must survive at one minute but be gone one second later. The running
            // request must last until one hour.
            var start = new DateTime(2030, 1, 1, 10, 0, 0, DateTimeKind.Utc);
            var clock = new SetClock { UtcNow = start };
            var cache = new AsyncRequestCache(clock, new GuidProxy(), new ThreadProxy());
            var release = new ManualResetEventSlim();

            Guid done = cache.BeginRun<int>((progress, token) => 1);
            WaitFor(cache, done, p => p.Status == AsyncRequestStatus.Done);
            Guid running = cache.BeginRun<int>((progress, token) => { release.Wait(); return 2; });

            clock.UtcNow = start.AddMinutes(1);
            cache.Clean();
            // Not throwing is the check: at exactly one minute the finished request is still
            // there.
            cache.GetProgress(done);
            clock.UtcNow = start.AddMinutes(1).AddSeconds(1);
            cache.Clean();
            Assert.Throws<InvalidOperationException>(() => cache.GetProgress(done));
            // The running request was built while the clock read start, and one minute is still
            // well within its one-hour limit.
            Assert.Equal(AsyncRequestStatus.InProgress, cache.GetProgress(running).Status);

            clock.UtcNow = start.AddHours(1);
            cache.Clean();
            cache.GetProgress(running);
            clock.UtcNow = start.AddHours(1).AddSeconds(1);
            cache.Clean();
            Assert.Throws<InvalidOperationException>(() => cache.GetProgress(running));
            // Releasing the action of the removed request lets its thread finish after the test.
            release.Set();
        }

        [Fact]
        public void StartThenStop_Returns()
        {
            var cache = new AsyncRequestCache();
            cache.Start();
            // Stop runs on its own thread so that Join with a 10 second limit turns a Stop that
            // never returns into a failed assert.
            var stopper = new Thread(cache.Stop);
            stopper.Start();
            Assert.True(stopper.Join(TimeSpan.FromSeconds(10)));
        }
    }
}
