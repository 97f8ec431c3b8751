using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Source of new Guids, so that callers can hand in their own when testing.
    /// </summary>
    public interface IGuid
    {
        Guid NewGuid();
    }
}
