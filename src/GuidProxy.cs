using System;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// Returns new Guids from the system through an interface.
    /// </summary>
    [Serializable]
    public class GuidProxy : IGuid
    {
        public Guid NewGuid()
        {
            return Guid.NewGuid();
        }
    }
}
