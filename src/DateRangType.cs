/*
 * Lists the date ranges a picker offers. Each member's Description is the text
 * Format.getDescription returns, so the tests expect the Label of Last30Days to read Last 30 Days.
 */
using System.ComponentModel;

namespace PELDEBEX.Library.CommonLibrary
{
    /// <summary>
    /// The date ranges a user can pick; the description is the label shown for each.
    /// </summary>
    public enum DateRangType
    {
        [Description("All")]
        All,
        [Description("Today")]
        Today,
        [Description("This Week")]
        ThisWeek,
        [Description("This Month")]
        ThisMonth,
        [Description("This Year")]
        ThisYear,
        [Description("Last 30 Days")]
        Last30Days,
        [Description("Last 60 Days")]
        Last60Days,
        [Description("Last 90 Days")]
        Last90Days,
        [Description("Last 180 Days")]
        Last180Days,
        [Description("Next 30 Days")]
        Next30Days,
        [Description("Next 60 Days")]
        Next60Days,
        [Description("Next 90 Days")]
        Next90Days,
        [Description("Next 180 Days")]
        Next180Days,
        /// <summary>
        /// For CustomDate the bounds come from the dates the user sets rather than from today.
        /// </summary>
        [Description("Custom Date")]
        CustomDate
    }
}
