/*
 * Defines the contract for a cache of background requests, each identified by a Guid. Each
 * BeginRun overload takes a function plus zero to seven arguments. It passes those arguments to
 * the function, followed by a progress reporter and a cancellation token, and returns the
 * request's id. That id is later passed to GetProgress, Cancel and EndRun. Each progress value
 * pairs an AsyncRequestStatus with free-form info.
 */
using System;
using System.Threading;

namespace PELDEBEX.Library.CommonLibrary
{
    public enum AsyncRequestStatus
    {
        InProgress, Cancelling, Cancelled, Error, Done
    }
    public partial class AsyncRequestProgress
    {
        public AsyncRequestStatus m_Status;
        /// <summary>
        /// This is an untyped payload, so readers must cast it to whatever type the reporting
        /// function stored.
        /// </summary>
        public object m_Info;

        public AsyncRequestProgress(AsyncRequestStatus aStatus, object aInfo)
        {
            m_Status = aStatus;
            m_Info = aInfo;
        }
    }

    /// <summary>
    /// T is declared contravariant here, so a reporter of object values can stand in for a reporter
    /// of AsyncRequestProgress values.
    /// </summary>
    public interface IProgress<in T>
    {
        void Report(T value);
    }

    public interface IAsyncRequestCache
    {
        #region Core function

        void Start();
        void Stop();
        AsyncRequestProgress GetProgress(Guid requestId);
        /// <summary>
        /// EndRun is generic, so the caller chooses the result type when it collects a request's
        /// outcome by id.
        /// </summary>
        T EndRun<T>(Guid requestId);
        void Cancel(Guid requestId);

        #endregion

        #region BeginRun

        Guid BeginRun<TResult>(Func<IProgress<AsyncRequestProgress>, CancellationToken, TResult> action);
        Guid BeginRun<TParam1, TResult>(Func<TParam1, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1);
        Guid BeginRun<TParam1, TParam2, TResult>(Func<TParam1, TParam2, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2);
        Guid BeginRun<TParam1, TParam2, TParam3, TResult>(Func<TParam1, TParam2, TParam3, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3);
        Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TResult>(Func<TParam1, TParam2, TParam3, TParam4, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4);
        Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TParam5, TResult>(Func<TParam1, TParam2, TParam3, TParam4, TParam5, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5);
        Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, TResult>(Func<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5, TParam6 param6);
        Guid BeginRun<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, TParam7, TResult>(Func<TParam1, TParam2, TParam3, TParam4, TParam5, TParam6, TParam7, IProgress<AsyncRequestProgress>, CancellationToken, TResult> action, TParam1 param1, TParam2 param2, TParam3 param3, TParam4 param4, TParam5 param5, TParam6 param6, TParam7 param7);

        #endregion
    }
}
