/*
 * Drives a BufferedEventMonitor with a source whose event the test raises by hand and a target
 * that counts its runs and can be held inside Run. The tests check three things: events raised
 * while a run is busy fold into a single later run, Stop unsubscribes so later events start
 * nothing, and a run that throws is run again.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class BufferedEventMonitorTests
    {
        /// <summary>
        /// The tests wait on Subscribed after Start before raising anything, so no event is raised
        /// before a handler is attached.
        /// </summary>
        private class Source : IBufferedEventSource
        {
            public event EventHandler BufferedEvent;

            public bool Subscribed => BufferedEvent != null;

            public void Raise()
            {
                BufferedEvent?.Invoke(this, EventArgs.Empty);
            }
        }

        private class Target : IBufferedEventTarget
        {
            public readonly ManualResetEventSlim Entered = new ManualResetEventSlim();
            /// <summary>
            /// Go starts set, so Run passes straight through unless a test resets it. Entered tells
            /// the test that a run has begun.
            /// </summary>
            public readonly ManualResetEventSlim Go = new ManualResetEventSlim(true);
            public int Failures;
            public int Runs;

            public void Run()
            {
                Interlocked.Increment(ref Runs);
                Entered.Set();
                Go.Wait();
                // Failures counts down, so a target built with Failures = 1 throws on its first
                // run only.
                if (Failures-- > 0)
                    throw new InvalidOperationException("failed run");
            }
        }

        private static void WaitUntil(Func<bool> condition)
        {
            var watch = Stopwatch.StartNew();
            while (!condition())
            {
                Assert.True(watch.Elapsed < TimeSpan.FromSeconds(10));
                Thread.Sleep(10);
            }
        }

        [Fact]
        public void Monitor_RunsTheTargetOncePerBurst_AndNothingAfterStop()
        {
            var source = new Source();
            var target = new Target();
            target.Go.Reset();
            var monitor = new BufferedEventMonitor("monitor", target, new List<IBufferedEventSource> { source });
            monitor.Start();
            WaitUntil(() => source.Subscribed);

            source.Raise();
            target.Entered.Wait();
            // The burst that comes while the first run is busy makes one more run.
            for (int i = 0; i < 5; i++)
                source.Raise();
            target.Go.Set();
            WaitUntil(() => target.Runs == 2);
            // The wait of 1.5 seconds gives the monitor time to start any third run, and the count
            // must still be 2.
            Thread.Sleep(1500);
            Assert.Equal(2, target.Runs);

            monitor.Stop();
            Assert.False(source.Subscribed);
            source.Raise();
            Thread.Sleep(1200);
            Assert.Equal(2, target.Runs);
        }

        [Fact]
        public void RunThatThrows_IsRunAgainWithoutANewEvent()
        {
            var source = new Source();
            var target = new Target { Failures = 1 };
            var monitor = new BufferedEventMonitor("monitor", target, new List<IBufferedEventSource> { source });
            monitor.Start();
            WaitUntil(() => source.Subscribed);

            source.Raise();
            // Only one event is raised, so the second run must come from the monitor running the
            // target again after the exception.
            WaitUntil(() => target.Runs == 2);
            monitor.Stop();
        }
    }
}
