using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Access to the clock, so that callers can hand in a fixed clock when testing.
    /// </summary>
    public interface IDateTime
    {
        /// <summary>
        /// UtcNow without its milliseconds.
        /// </summary>
        DateTime UtcNowTrimed { get; }
        DateTime Now { get; }
        DateTime UtcNow { get; }
    }
}
