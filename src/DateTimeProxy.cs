/*
 * Exposes the system clock through IDateTime: local time, UTC time, and UTC time truncated to
 * whole seconds.
 */
using System;

namespace PELDEBEX.Library.CommonLibrary
{
    [Serializable]
    public class DateTimeProxy : IDateTime
    {
        public DateTime UtcNowTrimed
        {
            get
            {
                DateTime utcNow = DateTime.UtcNow;
                // Rebuilding from components drops fractional seconds, e.g. 10:15:42.873 becomes
                // 10:15:42, and marks the result as Utc.
                return new DateTime(utcNow.Year, utcNow.Month, utcNow.Day, utcNow.Hour, utcNow.Minute,utcNow.Second, DateTimeKind.Utc);
            }
        }

        public DateTime Now
        {
            get { return DateTime.Now; }
        }

        public DateTime UtcNow
        {
            get { return DateTime.UtcNow; }
        }
    }
}
