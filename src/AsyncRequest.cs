using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// One entry of the AsyncRequestCache: the progress of a request, its result once there is one,
    /// and the time the entry was built, which Clean ages it by.
    /// </summary>
    internal class AsyncRequest
    {
        public AsyncRequest(AsyncRequestProgress progress, IDateTime dateTime)
            : this(progress, null, dateTime)
        {
        }

        public AsyncRequest(AsyncRequestProgress progress, object result, IDateTime dateTime)
        {
            Progress = progress;
            Result = result;
            LastActivity = dateTime.UtcNow;
        }

        public AsyncRequestProgress Progress { get; }

        public object Result { get; }

        public DateTime LastActivity { get; }
    }
}
