/*
 * Collapses bursts of events from several sources into calls on one target, made on a dedicated
 * background thread. A source's BufferedEvent only sets an auto-reset event; the thread wakes,
 * calls the target's Run, then sleeps one second, so any number of events arriving during Run or
 * the sleep leave one signal and cause just one more Run. Start creates the thread, which
 * subscribes to the sources itself; Stop unsubscribes, aborts the thread and waits for it to end.
 */
using System.Threading;

namespace PELDEBEX.Library.CommonLibrary
{
    using System.Collections.Generic;

    using log4net;

    /// <summary>
    /// Buffered event Monitor
    /// </summary>
    public class BufferedEventMonitor : IBufferedEventMonitor
    {
        private static readonly ILog Logger = LogManager.GetLogger(System.Reflection.MethodBase.GetCurrentMethod().DeclaringType);

        private readonly IBufferedEventTarget mBufferedEventTarget;

        private readonly string mThreadName;

        private readonly IList<IBufferedEventSource> mEventSources;

        /// <summary>
        /// Used only for the one-second sleeps; the public constructor supplies a ThreadProxy,
        /// while the internal one accepts another IThread.
        /// </summary>
        private readonly IThread mThread;

        private Thread m_Thread;

        private readonly AutoResetEvent mAutoResetEvent;

        /// <summary>
        /// Initialize a new instance of the <see cref="BufferedEventMonitor"/> class. 
        /// </summary>
        /// <param name="threadName">Name of the thread.</param>
        /// <param name="bufferedEventTarget">Buffered event target.</param>
        /// <param name="eventSources">Event sources.</param>
        public BufferedEventMonitor(string threadName, IBufferedEventTarget bufferedEventTarget, IList<IBufferedEventSource> eventSources)
            : this(threadName, bufferedEventTarget, eventSources, new ThreadProxy())
        {
        }

        /// <summary>
        /// Initialize a new instance of the <see cref="BufferedEventMonitor"/> class. 
        /// </summary>
        /// <param name="threadName">Name of the thread.</param>
        /// <param name="bufferedEventTarget">Buffered event target.</param>
        /// <param name="eventSources">Event sources.</param>
        /// <param name="thread">IThread implementation to be used.</param>
        internal BufferedEventMonitor(string threadName, IBufferedEventTarget bufferedEventTarget, IList<IBufferedEventSource> eventSources, IThread thread)
        {
            // Starts unsignaled so the thread blocks until the first event.
            mAutoResetEvent = new AutoResetEvent(false);
            mThreadName = threadName;
            mBufferedEventTarget = bufferedEventTarget;
            mEventSources = eventSources;
            mThread = thread;
        }

        /// <summary>
        /// Start the monitoring
        /// </summary>
        public void Start()
        {
            m_Thread = new Thread(MonitoringThread) { Name = mThreadName, IsBackground = true };

            m_Thread.Start();
        }

        /// <summary>
        /// Stop the monitoring
        /// </summary>
        public void Stop()
        {
            foreach (var eventSource in mEventSources)
            {
                eventSource.BufferedEvent -= OnBufferedEvent;
            }

            // Requires a prior Start, since m_Thread is null until then; the name is captured so
            // it can be logged after the thread has ended.
            var threadName = m_Thread.Name;

            m_Thread.Abort();
            // Join returns once the thread leaves its loop through the abort handler.
            m_Thread.Join();

            Logger.DebugFormat("{0} aborted", threadName);
        }

        private void OnBufferedEvent(object sender, System.EventArgs e)
        {
            HandleEvent();
        }

        private void HandleEvent()
        {
            Logger.Debug("Entered Handle event");
            // Runs on whichever thread raised the source's event; it only signals and returns,
            // leaving the target's work to the monitoring thread.
            mAutoResetEvent.Set();
            Logger.Debug("Exiting Handle event");
        }

        private void MonitoringThread()
        {
            // Subscription happens on the new thread, so events raised between Start and this
            // point do not signal.
            foreach (var eventSource in mEventSources)
            {
                eventSource.BufferedEvent += OnBufferedEvent;
            }

            while (true)
            {
                try
                {
                    mAutoResetEvent.WaitOne();
                    RaiseEvent();

                    // Let the buffer subside
                    mThread.Sleep(System.TimeSpan.FromSeconds(1));
                }
                catch (ThreadAbortException abex)
                {
                    // Cancels the automatic rethrow of the abort so the method can log and return
                    // normally.
                    Thread.ResetAbort();
                    Logger.Error($"Thread Abort Exception for {mThreadName}", abex);
                    return;
                }
                catch (System.Exception ex)
                {
                    Logger.Error($"Exception for {mThreadName}", ex);

                    // Let the buffer subside
                    mThread.Sleep(System.TimeSpan.FromSeconds(1));
                    // Re-signals after a failed Run so it is tried again one second later, and the
                    // loop keeps running.
                    mAutoResetEvent.Set();
                }
            }
        }

        private void RaiseEvent()
        {
            Logger.Debug("Entered RaisedEvent");
            mBufferedEventTarget.Run();
            Logger.Debug("Exited RaisedEvent");
        }
    }
}
