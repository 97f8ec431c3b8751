/*
 * Turns a named date range, or a custom pair of dates, into From and To bounds. Both are
 * recomputed from today's local date on every read, so nothing is cached. For most types To is the
 * midnight after the last day of the range, so it works as an exclusive end. The All type and
 * unrecognised values instead use fixed calendar limits. Label and ToString render the range
 * through Format.getDescription, and custom ranges are shown as their two dates.
 */
using System;

namespace PELDEBEX.Library.CommonLibrary
{
    [Serializable]
    public class DateValue
    {
        /// <summary>
        /// Selects which case the From and To getters use. CustomDate makes them read CustomFrom
        /// and CustomTo; every other type ignores those two.
        /// </summary>
        public DateRangType Type { get; set; }
        public DateTime CustomFrom { get; set; }
        public DateTime CustomTo { get; set; }

        public DateTime From
        {
            get
            {
                // Date strips the time of day. Because DateTime.Now is read separately in From and
                // To, reads that straddle midnight can yield bounds based on different days.
                DateTime now = DateTime.Now.Date;
                DateTime returnTime = now;
                switch (Type)
                {
                    case DateRangType.All:
                        returnTime = new DateTime(1753, 01, 01);
                        break;
                    case DateRangType.Today:
                        returnTime = now;
                        break;
                    case DateRangType.ThisWeek:
                        // DayOfWeek.Sunday is 0, so this steps back to the latest Sunday. For
                        // example, Wednesday (3) gives today minus 3 days, and on a Sunday it
                        // stays today.
                        returnTime = now.AddDays((int)DayOfWeek.Sunday - (int)now.DayOfWeek);
                        break;
                    case DateRangType.ThisMonth:
                        returnTime = new DateTime(now.Year, now.Month, 1);
                        break;
                    case DateRangType.ThisYear:
                        returnTime = new DateTime(now.Year, 01, 01);
                        break;
                    case DateRangType.Last30Days:
                        // Today plus the 29 prior days makes 30 days, since To is tomorrow's
                        // midnight.
                        returnTime = now.AddDays(-29);
                        break;
                    case DateRangType.Last60Days:
                        returnTime = now.AddDays(-59);
                        break;
                    case DateRangType.Last90Days:
                        returnTime = now.AddDays(-89);
                        break;
                    case DateRangType.Last180Days:
                        returnTime = now.AddDays(-179);
                        break;
                    // Next ranges start today. Their length comes entirely from the matching To
                    // case.
                    case DateRangType.Next30Days:
                        returnTime = now;
                        break;
                    case DateRangType.Next60Days:
                        returnTime = now;
                        break;
                    case DateRangType.Next90Days:
                        returnTime = now;
                        break;
                    case DateRangType.Next180Days:
                        returnTime = now;
                        break;
                    case DateRangType.CustomDate:
                        returnTime = CustomFrom;
                        break;
                    default:
                        returnTime = new DateTime(1753, 01, 01);
                        break;
                }
                return returnTime;

            }
        }
        public DateTime To
        {
            get
            {
                DateTime now = DateTime.Now.Date;
                DateTime returnTime = now;
                switch (Type)
                {
                    case DateRangType.All:
                        returnTime = new DateTime(9999, 12, 31);
                        break;
                    case DateRangType.Today:
                        returnTime = now.AddDays(1);
                        break;
                    case DateRangType.ThisWeek:
                        // Saturday is 6, so this lands on the Sunday after this week's Saturday.
                        // For example, Wednesday (3) gives today plus 4 days.
                        returnTime = now.AddDays((int)DayOfWeek.Saturday - (int)now.DayOfWeek + 1);
                        break;
                    case DateRangType.ThisMonth:
                        // Building from day 1 first means AddMonths never has to clamp a day such
                        // as the 31st.
                        returnTime = new DateTime(now.Year, now.Month, 1).AddMonths(1);
                        break;
                    case DateRangType.ThisYear:
                        returnTime = new DateTime(now.Year, 01, 01).AddYears(1);
                        break;
                    case DateRangType.Last30Days:
                        returnTime = now.AddDays(1);
                        break;
                    case DateRangType.Last60Days:
                        returnTime = now.AddDays(1);
                        break;
                    case DateRangType.Last90Days:
                        returnTime = now.AddDays(1);
                        break;
                    case DateRangType.Last180Days:
                        returnTime = now.AddDays(1);
                        break;
                    case DateRangType.Next30Days:
                        returnTime = now.AddDays(30);
                        break;
                    case DateRangType.Next60Days:
                        returnTime = now.AddDays(60);
                        break;
                    case DateRangType.Next90Days:
                        returnTime = now.AddDays(90);
                        break;
                    case DateRangType.Next180Days:
                        returnTime = now.AddDays(180);
                        break;
                    case DateRangType.CustomDate:
                        // Adding one day makes To cover the whole CustomTo day when CustomTo is at
                        // midnight. A CustomTo carrying a time of day shifts this end by that
                        // time.
                        returnTime = CustomTo.AddDays(1);
                        break;
                    default:
                        // Values not listed above fall back to the same wide bounds as All.
                        returnTime = new DateTime(9999, 12, 31);
                        break;
                }
                return returnTime;
            }
        }

        public DateValue()
        {
            
        }

        public DateValue(DateRangType type)
        {
            this.Type = type;
        }

        public string Label
        {
            get { return Format.getDescription(this.Type); }
        }

        public override string ToString()
        {
            string returnString = "";
            // Custom ranges have no fixed description, so their dates are printed in the current
            // culture's short date format instead.
            if (Type!=DateRangType.CustomDate)
	        {
                returnString = Format.getDescription(Type);
	        }
            else
            {
                returnString = String.Format("{0} - {1}", CustomFrom.ToShortDateString(),CustomTo.ToShortDateString());
            }
            return returnString;
        }
    }
}
