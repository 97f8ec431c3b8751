using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// This class is an implementation of the interface
    /// that other types can use to get progress notifications
    /// </summary>
    public class Progress<T> : IProgress<T>
    {
        /// <summary>
        /// This handler is invoked when the IProgress's Report method
        /// is called.
        /// </summary>
        public EventHandlerEx<T> ProgressChanged;

        /// <summary>
        /// Report the specified value.
        /// </summary>
        /// <param name="value"></param>
        public void Report(T value)
        {
            // Copying the delegate first means a handler removed on another thread between the
            // null check and the call cannot cause a null reference.
            var eventCopy = ProgressChanged;
            eventCopy?.Invoke(this, value);
        }
    }
}
