using System;
using System.Diagnostics;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Default implementation of IStopWatch
    /// </summary>
    public class StopWatchSystem : IStopWatch
    {
        private readonly Stopwatch mStopWatch;

        /// <summary>
        /// Initialize a new instance of the <see cref="StopWatchSystem"/> class. 
        /// </summary>
        public StopWatchSystem()
        {
            mStopWatch = new Stopwatch();
        }

        /// <summary>
        /// Stops time interval measurement, resets the elapsed time to zero, and starts measuring
        /// elapsed time.
        /// </summary>
        public void ReStart()
        {
            // Restart clears the elapsed time before it starts timing again, unlike a plain Start,
            // which adds to it.
            mStopWatch.Restart();
        }

        /// <summary>
        /// Gets the total elapsed time measured by the current instance.
        /// </summary>
        /// <returns> A read-only System.TimeSpan representing the total elapsed time measured
        /// by the current instance.</returns>
        public TimeSpan Elapse
        {
            get
            {
                return mStopWatch.Elapsed;
            }
        }

        /// <summary>
        /// Stops measuring elapsed time for an interval.
        /// </summary>
        public void Stop()
        {
            mStopWatch.Stop();
        }
    }
}
