/*
 * Declares the parts of a buffered-event setup: an event source, a target with Run, a restartable
 * stopwatch and a startable monitor.
 */
using System;

namespace PELDEBEX.Library.CommonLibrary
{
    public interface IBufferedEventSource
    {
        event EventHandler BufferedEvent;
    }

    public interface IBufferedEventTarget
    {
        void Run();
    }

    public interface IStopWatch
    {
        void ReStart();
        TimeSpan Elapse { get; }
        void Stop();
    }

    public interface IBufferedEventMonitor
    {
        void Start();
        void Stop();
    }
}
