using System;

namespace PELDEBEX.Client.Utility
{
    /// <summary>The kinds of date range a list can show.</summary>
    public enum DateRangeType
    {
        All,
        Next7Days,
    }

    /// <summary>
    /// A list's date range.
    /// </summary>
    [Serializable]
    public class DateValue
    {
        public DateValue()
        {
        }

        public DateValue(DateRangeType rangeType)
        {
            RangeType = rangeType;
        }

        public DateRangeType RangeType { get; set; }
    }
}
