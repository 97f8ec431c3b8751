using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Linq;
using log4net;
using Thread = System.Threading.Thread;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Provide a cache for asynchronous service results to allow those results to be returned in chunks
    /// to avoid transmitting large results in a single transaction. 
    /// </summary>
    public class AsyncRequestCache : IAsyncRequestCache
    {
        private static readonly ILog Log = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);

        #region Static fields 
        /// <summary>
        /// These dictionaries and Gatekeeper are static, so every instance shares the same
        /// requests, tokens and lock. Both dictionaries use the same request id as key, and Clean
        /// removes from both together.
        /// </summary>
        private static readonly IDictionary<Guid, AsyncRequest> AsyncRequests = new Dictionary<Guid, AsyncRequest>();
        private static readonly IDictionary<Guid, CancellationTokenSource> CancellationTokens = new Dictionary<Guid, CancellationTokenSource>();

        /// <summary>
        /// Times come through this accessor rather than the clock so tests can control when entries
        /// age out in Clean.
        /// </summary>
        private readonly IDateTime dateTime;
        private readonly IGuid guid;
        private static readonly object Gatekeeper = new object();

        private readonly IThread thread;
#endregion

        #region AsyncRequestCache
        /// <summary>
        /// AsyncRequestCache Constructor, on the system clock, Guids and threads.
        /// </summary>
        public AsyncRequestCache() : this(new DateTimeProxy(), new GuidProxy(), new ThreadProxy())
        {
        }

        /// <summary>
        /// AsyncRequestCache Constructor
        /// </summary>
        /// <param name="dateTime">Accessor for DateTime.UtcNow.</param>
        /// <param name="guid">Accessor for Guid.NewGuid().</param>
        internal AsyncRequestCache(IDateTime dateTime, IGuid guid, IThread thread)
        {
            this.dateTime = dateTime;
            this.guid = guid;
            this.thread = thread;
        }
        #endregion

        #region Thread handler
        private Thread runner;

        /// <summary>
        /// Start up the background thread for this cache.
        /// </summary>
        public void Start()
        {
            // A background thread does not keep the process alive. The thread only runs the
            // periodic Clean loop in RunnerStart.
            runner = new Thread(RunnerStart) {IsBackground = true, Name = "AsyncRequestCache Thread"};
            runner.Start();
            Log.Info("AsyncRequestCache started.");
        }

        /// <summary>
        /// Tell the background thread to shut down.
        /// </summary>
        public void Stop()
        {
            // The abort is caught in RunnerStart, which resets it and leaves the loop. Join then
            // blocks until that exit has happened, so the stop message is logged only after the
            // thread has ended.
            runner.Abort();
            runner.Join();
            Log.Info("AsyncRequestCache stopped.");
        }
        #endregion

        #region GetProgress
        /// <summary>
        /// Returns the current progress of the associated service call.
        /// </summary>
        /// <param name="requestId"></param>
        /// <returns></returns>
        public AsyncRequestProgress GetProgress(Guid requestId)
        {
            AsyncRequest asyncRequest;
            bool found;
            // The lock covers only the lookup. Reading Progress outside it works because every
            // update in this class stores a new AsyncRequest instead of changing the stored one.
            using (TimedLock.Lock(Gatekeeper))
            {
                found = AsyncRequests.TryGetValue(requestId, out asyncRequest);
            }
            if (found)
                return asyncRequest.Progress;
            // An id that was never issued, or whose entry Clean has already removed, ends up here.
            throw new InvalidOperationException("Request not found.");
        }
        #endregion
        #region EndRun
        /// <summary>
        /// Returns the final result of the requested service call.
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="requestId"></param>
        /// <returns></returns>
        public T EndRun<T>(Guid requestId)
        {
            AsyncRequest asyncRequest;
            bool found;
            using (TimedLock.Lock(Gatekeeper))
            {
                found = AsyncRequests.TryGetValue(requestId, out asyncRequest);
            }
            if (found)
            {
                // Only Done and Cancelled entries carry a result. Error, InProgress and Cancelling
                // entries throw here instead.
                if (asyncRequest.Progress.Status == AsyncRequestStatus.Done || asyncRequest.Progress.Status == AsyncRequestStatus.Cancelled)
                    return (T) asyncRequest.Result;
                throw new InvalidOperationException(string.Format("Result not ready. Current status = {0}", asyncRequest.Progress.Status));
            }
            throw new InvalidOperationException("Request not found.");
        }
        #endregion

        #region Cancel
        /// <summary>
        /// Cancels the currently-running service call.
        /// </summary>
        /// <param name="requestId"></param>
        public void Cancel(Guid requestId)
        {
            CancellationTokenSource cancellationTokenSource;
            bool found;
            using (TimedLock.Lock(Gatekeeper))
            {
                found = CancellationTokens.TryGetValue(requestId, out cancellationTokenSource);
            }
            if (found)
            {
                // Cancelling only signals the token. The running action has to observe it, and the
                // final Cancelled status is written later by the continuation in StartTask.
                cancellationTokenSource.Cancel();
                AsyncRequest asyncRequest;
                using (TimedLock.Lock(Gatekeeper))
                {
                    found = AsyncRequests.TryGetValue(requestId, out asyncRequest);
                    // The check and the store share this lock, so a Done, Cancelled or Error entry
                    // that the continuation has already stored keeps its status and result.
                    if (found && (asyncRequest.Progress.Status == AsyncRequestStatus.InProgress || asyncRequest.Progress.Status == AsyncRequestStatus.Cancelling))
                    {
                        // Current and Total are kept so a poller still sees how far the call got. A
                        // new AsyncRequest is built, which also refreshes its activity time and
                        // restarts the one-hour clock in Clean.
                        var progress = new AsyncRequestProgress(AsyncRequestStatus.Cancelling, asyncRequest.Progress.Current, asyncRequest.Progress.Total, "Task was canceled.");
                        var ar      = new AsyncRequest(progress, dateTime);
                        Add(requestId, ar);
                    }
                }
            }
        }
        #endregion

        #region Runs for different numbers of arguments
        /// <summary>
        /// Run a service call without arguments asynchronously.
        /// </summary>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        public Guid BeginRun<TResult>(Func<IProgress<AsyncRequestProgress>, CancellationToken, TResult> action)
        {
            // The tuple holds the request id, the progress sink and the cancellation token, in
            // that order. The id is registered with its token before the task exists.
            var progressAndCancelToken = GetProgressAndCancellationToken();

            // LongRunning asks the scheduler for a dedicated thread, so long service calls do not
            // tie up thread-pool workers. The task is created unstarted so StartTask can attach
            // the continuation first.
            var task = new Task<TResult>(() => action(progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has one argument asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <returns></returns>
        public Guid BeginRun<TParam1, TResult>(Func<TParam1, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has two arguments asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TParam2"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <returns></returns>
        public Guid BeginRun<TParam1, TParam2, TResult>(Func<TParam1, TParam2, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, param2, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has three arguments asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TParam2"></typeparam>
        /// <typeparam name="TParam3"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <returns></returns>
        public Guid BeginRun<TParam1, TParam2, TParam3, TResult>(Func<TParam1, TParam2, TParam3, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, param2, param3, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has four arguments asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TParam2"></typeparam>
        /// <typeparam name="TParam3"></typeparam>
        /// <typeparam name="TParam4"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="param4"></param>
        /// <returns></returns>
        public Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TResult>(Func<TParam1, TParam2, TParam3, TParam4, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, param2, param3, param4, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has five arguments asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TParam2"></typeparam>
        /// <typeparam name="TParam3"></typeparam>
        /// <typeparam name="TParam4"></typeparam>
        /// <typeparam name="TParam5"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="param4"></param>
        /// <param name="param5"></param>
        /// <returns></returns>
        public Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TParam5, TResult>(Func<TParam1, TParam2, TParam3, TParam4, TParam5, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, param2, param3, param4, param5, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has six arguments asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TParam2"></typeparam>
        /// <typeparam name="TParam3"></typeparam>
        /// <typeparam name="TParam4"></typeparam>
        /// <typeparam name="TParam5"></typeparam>
        /// <typeparam name="TParam6"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="param4"></param>
        /// <param name="param5"></param>
        /// <param name="param6"></param>
        public Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, TResult>(Func<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5, TParam6 param6)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, param2, param3, param4, param5, param6, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }

        /// <summary>
        /// Run a service call that has seven arguments asynchronously.
        /// </summary>
        /// <typeparam name="TParam1"></typeparam>
        /// <typeparam name="TParam2"></typeparam>
        /// <typeparam name="TParam3"></typeparam>
        /// <typeparam name="TParam4"></typeparam>
        /// <typeparam name="TParam5"></typeparam>
        /// <typeparam name="TParam6"></typeparam>
        /// <typeparam name="TParam7"></typeparam>
        /// <typeparam name="TResult"></typeparam>
        /// <param name="action"></param>
        /// <param name="param1"></param>
        /// <param name="param2"></param>
        /// <param name="param3"></param>
        /// <param name="param4"></param>
        /// <param name="param5"></param>
        /// <param name="param6"></param>
        /// <param name="param7"></param>
        public Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, TParam7, TResult>(Func<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, TParam7, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5, TParam6 param6, TParam7 param7)
        {
            var progressAndCancelToken = GetProgressAndCancellationToken();

            var task = new Task<TResult>(() => action(param1, param2, param3, param4, param5, param6, param7, progressAndCancelToken.Item2, progressAndCancelToken.Item3), TaskCreationOptions.LongRunning);
            StartTask(progressAndCancelToken.Item1, task);
            return progressAndCancelToken.Item1;
        }
        #endregion
        #region Utility functions
        /// <summary>
        /// Wraps a bare progress report in a fresh AsyncRequest. Progress reports and error results
        /// are stored through this overload.
        /// </summary>
        private void Add(Guid requestId, AsyncRequestProgress request)
        {
            var asyncRequest = new AsyncRequest(request, dateTime);
            using (TimedLock.Lock(Gatekeeper))
            {
                // The indexer inserts or overwrites, so each report simply replaces the previous
                // state for this id.
                AsyncRequests[requestId]    = asyncRequest;
            }
        }

        private void Add(Guid requestId, AsyncRequest request)
        {
            using (TimedLock.Lock(Gatekeeper))
            {
                AsyncRequests[requestId]    = request;
            }
        }

        private void StartTask<TResult>(Guid requestId, Task<TResult> task)
        {
            // The InProgress entry is stored before the task starts, so a client polling with the
            // returned id never gets "Request not found" while the call is still pending.
            var asyncRequest = new AsyncRequest(new AsyncRequestProgress(AsyncRequestStatus.InProgress, 0, 0, "Request in progress."), dateTime);
            Add(requestId, asyncRequest);

            // Set the continuation to record results after the task that gets the data completes.
            task.ContinueWith(t =>
            {
                try
                {
                    // If the task faulted, this line will trigger an AggregateException, so there is no need
                    // for an else clause in the if after this line.
                    var result = t.Result;

                    var cancelled = false;
                    // The token state is read under the lock because Cancel and Clean touch
                    // CancellationTokens from other threads. If Clean has already removed the
                    // token, the request counts as not cancelled.
                    using (TimedLock.Lock(Gatekeeper))
                    {
                        CancellationTokenSource cancellationTokenSource;
                        var foundCt = CancellationTokens.TryGetValue(requestId, out cancellationTokenSource);
                        if (foundCt)
                            cancelled = cancellationTokenSource.Token.IsCancellationRequested;
                    }
                    if (cancelled)
                    {
                        var progress   = new AsyncRequestProgress(AsyncRequestStatus.Cancelled, 0, 0, "Task was canceled.");
                        // The result is kept even when cancellation was requested. This lets
                        // EndRun return whatever partial value the action produced.
                        asyncRequest = new AsyncRequest(progress, result, dateTime);
                        Add(requestId, asyncRequest);
                    }
                    else
                    {
                        var progress = new AsyncRequestProgress(AsyncRequestStatus.Done, 0, 0, "Data is ready.");
                        asyncRequest = new AsyncRequest(progress, result, dateTime);
                        Add(requestId, asyncRequest);
                    }
                }
                catch (AggregateException x)
                {
                    Log.Error("Error in AsyncRequestCache.StartTask", x);
                    // Only the first inner exception's message is kept for the client. The full
                    // exception goes to the log.
                    var progress = new AsyncRequestProgress(AsyncRequestStatus.Error, 0, 0, x.InnerException.Message);
                    // An Error entry has no result, so EndRun on this id throws "Result not
                    // ready".
                    Add(requestId, progress);
                }
                catch (Exception x)
                {
                    Log.Error("Error in AsyncRequestCache.StartTask", x);
                    var progress = new AsyncRequestProgress(AsyncRequestStatus.Error, 0, 0, x.Message);
                    Add(requestId, progress);
                }
            });

            task.Start();
        }

        /// <summary>
        /// Set up the progress and cancellation handlers for a new service call.
        /// </summary>
        /// <returns></returns>
        private Tuple<Guid, IProgress<AsyncRequestProgress>, CancellationToken> GetProgressAndCancellationToken()
        {
            // Each request gets its own CancellationTokenSource. Cancel looks it up by id rather
            // than relying on the caller keeping the token.
            var cancellationTokenSource = new CancellationTokenSource();
            var ct                      = cancellationTokenSource.Token;
            var requestId               = guid.NewGuid();

            // This is the library's Progress<T>, which runs the handler on the reporting thread, so
            // a report is stored before Report returns, and one made before the action returns is
            // stored before the continuation stores the final entry.
            var progress = new Progress<AsyncRequestProgress>();
            // The handler captures requestId, so each report overwrites only this request's entry.
            progress.ProgressChanged += (sender, request) => Add(requestId, request);

            using (TimedLock.Lock(Gatekeeper))
            {
                CancellationTokens[requestId] = cancellationTokenSource;
            }
            return new Tuple<Guid, IProgress<AsyncRequestProgress>, CancellationToken>(requestId, progress, ct);
        }
        #endregion

        #region Thread calls
        /// <summary>
        /// Sweeps the cache once a minute. A finished entry therefore lives between one and about
        /// two minutes after its last activity before it is removed.
        /// </summary>
        private void RunnerStart()
        {
            while (true)
            {
                try
                {
                    // Clean runs before the first sleep, so leftover entries in the shared static
                    // cache are swept as soon as the thread starts.
                    Clean();
                    thread.Sleep(60000);
                }
                catch (ThreadAbortException x)
                {
                    Log.Debug("Caught ThreadAbortException in run. Resetting...", x);
                    // Without ResetAbort the ThreadAbortException would be raised again at the end
                    // of the catch block. Resetting it and breaking lets the loop end normally.
                    thread.ResetAbort();
                    break;
                }
                catch (Exception x)
                {
                    Log.Error("Exception in run.", x);
                    // After an unexpected error the loop waits a minute before running Clean
                    // again, so a Clean that keeps failing retries only about once a minute.
                    thread.Sleep(60000);
                }
            }
        }
        #endregion
        #region Cleaning
        /// <summary>
        /// Clean out any stale data from the cache.
        /// </summary>
        public virtual void Clean()
        {
            using (TimedLock.Lock(Gatekeeper))
            {
                var now = dateTime.UtcNow;
                // The keys are copied first because removing from a Dictionary while enumerating
                // its Keys throws InvalidOperationException.
                var keys = AsyncRequests.Keys.ToList();
                // Delete results after 1 minute; if in progress, assume failed after an hour
                foreach (var key in keys)
                {
                    var value = AsyncRequests[key];
                    // InProgress and Cancelling entries get an hour, because long calls may report
                    // progress rarely. Each progress report refreshes LastActivity and restarts
                    // that hour.
                    if (value.Progress.Status == AsyncRequestStatus.InProgress || value.Progress.Status == AsyncRequestStatus.Cancelling)
                    {
                        // The comparison is strictly greater than. For example, with LastActivity
                        // at 10:00, an in-progress entry still survives a sweep at exactly 11:00
                        // but is gone at 11:00:01.
                        if ((now - value.LastActivity).TotalHours > 1.0)
                        {
                            AsyncRequests.Remove(key);
                            // The token is dropped with its entry. A continuation that finishes
                            // after this finds no token and stores Done, which puts a new entry
                            // back into the cache.
                            CancellationTokens.Remove(key);
                        }
                    }
                    else
                    {
                        // This applies to Done, Cancelled and Error. With LastActivity at
                        // 10:00:00, a sweep at 10:01:30 removes the entry, since 1.5 minutes is
                        // more than 1.0.
                        if ((now - value.LastActivity).TotalMinutes > 1.0)
                        {
                            AsyncRequests.Remove(key);
                            CancellationTokens.Remove(key);
                        }
                    }
                }
            }
        }
        #endregion
    }
}
