// Stand-in for DevExpress: the scheduler's view options and work days.
using System;
using System.Collections.ObjectModel;
using System.Linq;

namespace DevExpress.XtraScheduler
{
    public enum SchedulerViewType
    {
        Day,
        Week,
        WorkWeek,
        Month,
    }

    public enum AppointmentStatusDisplayType
    {
        Never,
        Time,
        Bounds,
    }

    [Flags]
    public enum WeekDays
    {
        Sunday = 1,
        Monday = 2,
        Tuesday = 4,
        Wednesday = 8,
        Thursday = 16,
        Friday = 32,
        Saturday = 64,
        EveryDay = 127,
    }

    public abstract class WorkDay
    {
    }

    /// <summary>Work days given as days of the week.</summary>
    public class WeekDaysWorkDay : WorkDay
    {
        public WeekDaysWorkDay(WeekDays weekDays)
        {
            WeekDays = weekDays;
        }

        public WeekDays WeekDays { get; }
    }

    public class WorkDaysCollection : Collection<WorkDay>
    {
        // The stand-in raises no change events, so an update needs no batching.
        public void BeginUpdate()
        {
        }

        public void EndUpdate()
        {
        }

        public void Add(WeekDays weekDays) => Add(new WeekDaysWorkDay(weekDays));

        /// <summary>Every day of the week the collection holds.</summary>
        public WeekDays GetWeekDays()
        {
            return this.OfType<WeekDaysWorkDay>().Aggregate((WeekDays)0, (days, workDay) => days | workDay.WeekDays);
        }
    }
}
