using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// The calls on System.Threading.Thread that the library makes, so that callers can replace them.
    /// </summary>
    public interface IThread
    {
        void Sleep(int millisecondsTimeout);
        void Sleep(TimeSpan timeout);
        void ResetAbort();
    }
}
