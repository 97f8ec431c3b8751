using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Thrown by TimedLock.Lock when the lock is not taken in time.
    /// </summary>
    public class LockTimeoutException : Exception
    {
        public LockTimeoutException(string message) : base(message)
        {
        }
    }
}
