/*
 * Pins the From and To bounds that DateValue gives for each kind of range, relative to
 * DateTime.Today when the test runs, and the text each one shows.
 */
using System;
using PELDEBEX.Library.CommonLibrary;
using Xunit;

namespace PELDEBEX.Library.CommonLibrary.Tests
{
    public class DateValueTests
    {
        [Fact]
        public void Last30Days_RunsFrom29DaysAgoToTomorrow()
        {
            var value = new DateValue(DateRangType.Last30Days);

            // Today counts as one of the 30 days. From is 29 days back and To is the start of
            // tomorrow, so the range is half-open and holds exactly 30 whole days.
            Assert.Equal(DateTime.Today.AddDays(-29), value.From);
            Assert.Equal(DateTime.Today.AddDays(1), value.To);
            Assert.Equal("Last 30 Days", value.Label);
            Assert.Equal("Last 30 Days", value.ToString());
        }

        [Fact]
        public void Bounds_OfWeekMonthYearCustomAndAll()
        {
            var week = new DateValue(DateRangType.ThisWeek);
            // The week is expected to start on a Sunday no more than 6 days before today, and To
            // is the following Sunday.
            Assert.Equal(DayOfWeek.Sunday, week.From.DayOfWeek);
            Assert.InRange(DateTime.Today - week.From, TimeSpan.Zero, TimeSpan.FromDays(6));
            Assert.Equal(week.From.AddDays(7), week.To);
            Assert.Equal("This Week", week.Label);

            var month = new DateValue(DateRangType.ThisMonth);
            Assert.Equal(new DateTime(DateTime.Today.Year, DateTime.Today.Month, 1), month.From);
            Assert.Equal(month.From.AddMonths(1), month.To);

            var year = new DateValue(DateRangType.ThisYear);
            Assert.Equal(new DateTime(DateTime.Today.Year, 1, 1), year.From);
            Assert.Equal(new DateTime(DateTime.Today.Year + 1, 1, 1), year.To);

            var custom = new DateValue(DateRangType.CustomDate) { CustomFrom = new DateTime(2026, 3, 1), CustomTo = new DateTime(2026, 3, 31) };
            Assert.Equal(custom.CustomFrom, custom.From);
            // To is the day after CustomTo, so the last picked day is included as a whole day.
            Assert.Equal(new DateTime(2026, 4, 1), custom.To);
            // A custom range shows its two picked dates in short form rather than its label.
            Assert.Equal(custom.CustomFrom.ToShortDateString() + " - " + custom.CustomTo.ToShortDateString(), custom.ToString());

            var all = new DateValue(DateRangType.All);
            // All uses fixed outer bounds rather than bounds relative to today.
            Assert.Equal(new DateTime(1753, 1, 1), all.From);
            Assert.Equal(new DateTime(9999, 12, 31), all.To);
        }
    }
}
