/*
 * Holds one shared set of scheduler view options for the client, filled with defaults when
 * InstanceOf first creates it. LoadConfig overlays day and month view options from UserRegistry
 * under the CalendarConfig section, then reads the four month-range and result-limit numbers from
 * the server's per-user settings. SaveConfig writes both groups back the same way. Only the server
 * calls sit in try blocks, so their errors are logged while local options still load or save. Call
 * LoadConfig after InstanceOf, since the constructor only sets defaults.
 */
using System;
using System.Globalization;
using System.Reflection;
using DevExpress.XtraScheduler;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class CalendarConfig : IClientConfig
    {
        /// <summary>
        /// ViewType through MonthCompressWeekend live in UserRegistry. MonthForward through
        /// MaxResultsOnInit are not stored there and change only through the user setting service.
        /// </summary>
        public SchedulerViewType ViewType;
        public bool DayShowWorkTimeOnly;
        public TimeSpan DayStartTime;
        public TimeSpan DayEndTime;
        /// <summary>
        /// Stored as one WeekDays value from GetWeekDays, so however many entries the collection
        /// holds, a load rebuilds it as a single entry.
        /// </summary>
        public WorkDaysCollection WorkWeekDays;
        public bool MonthShowStartTime;
        public bool MonthShowEndTime;
        public AppointmentStatusDisplayType MonthStatusDisplayType;
        public bool MonthShowWeekend;
        /// <summary>
        /// Not set in the constructor, so it starts false until loaded.
        /// </summary>
        public bool MonthCompressWeekend;
        public int MonthForward;
        public int MonthBack;
        public int MinMonthInterval;
        public int MaxResultsOnInit;

        /// <summary>
        /// MALoader.exe 上协同计算扩展, 老版中将相关数据存储在注册表中, 通过协同服务API连接 UserSettingDB接口进行数据操作
        /// </summary>
        private readonly IUserSettingDB _iUserSettingDB = ServerProvider.Server.UserSettingDB;
        
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private static CalendarConfig _config;
        /// <summary>
        /// Guards only the lazy creation in InstanceOf, so concurrent first calls get the same
        /// object; later field reads and writes are not locked.
        /// </summary>
        private static readonly object Lock = new object();

        public static CalendarConfig InstanceOf()
        {
            lock (Lock)
            {
                return _config ?? (_config = new CalendarConfig());
            }
        }

        private CalendarConfig()
        {
            ViewType = SchedulerViewType.Month;
            DayShowWorkTimeOnly = true;
            DayStartTime = new TimeSpan(7, 0, 0);
            DayEndTime = new TimeSpan(19, 0, 0);
            MonthShowStartTime = true;
            MonthShowEndTime = true;
            MonthStatusDisplayType = AppointmentStatusDisplayType.Bounds;
            MonthShowWeekend = true;
            MonthForward = 6;
            MonthBack = 6;
            MinMonthInterval = 4;
            MaxResultsOnInit = 7000;

            // The default work week is one entry covering every day. BeginUpdate and EndUpdate
            // group the clear and the add into a single update.
            WorkWeekDays = new WorkDaysCollection();
            WorkWeekDays.BeginUpdate();
            WorkWeekDays.Clear();
            WorkWeekDays.Add(new WeekDaysWorkDay(WeekDays.EveryDay));
            WorkWeekDays.EndUpdate();
        }

        public void LoadConfig()
        {
            // Day.
            var viewType = Global.Global.UserRegistry.LoadEnum(nameof(CalendarConfig), nameof(ViewType), typeof(SchedulerViewType));
            // A null from LoadEnum keeps the current ViewType, which is Month after construction.
            if (viewType != null)
            {
                ViewType = (SchedulerViewType) viewType;
            }

            // The current value is passed as the default argument for the lookup.
            DayShowWorkTimeOnly = Global.Global.UserRegistry.LoadBool(nameof(CalendarConfig), nameof(DayShowWorkTimeOnly), DayShowWorkTimeOnly);

            var dayStartTimeValue = Global.Global.UserRegistry.LoadLong(nameof(CalendarConfig), nameof(DayStartTime));
            // A negative result counts as no stored value and keeps the current time; for a fresh
            // instance that is 7:00, or 252,000,000,000 ticks. Zero is accepted and gives
            // midnight.
            if (dayStartTimeValue < 0)
            {
                dayStartTimeValue = DayStartTime.Ticks;
            }
            DayStartTime = new TimeSpan(dayStartTimeValue);

            var dayEndTimeValue = Global.Global.UserRegistry.LoadLong(nameof(CalendarConfig), nameof(DayEndTime));
            if (dayEndTimeValue < 0)
            {
                dayEndTimeValue = DayEndTime.Ticks;
            }
            DayEndTime = new TimeSpan(dayEndTimeValue);

            // A null WeekDays result falls back to EveryDay rather than to the previous
            // collection. A new collection object then replaces the old one, so code still holding
            // the earlier WorkWeekDays reference does not see the change.
            var dayWeek = Global.Global.UserRegistry.LoadEnum(nameof(CalendarConfig), nameof(WorkWeekDays), typeof(WeekDays));
            var weekDays = WeekDays.EveryDay;
            if (dayWeek != null)
            {
                weekDays = (WeekDays) dayWeek;
            }

            WorkWeekDays = new WorkDaysCollection();
            WorkWeekDays.BeginUpdate();
            WorkWeekDays.Clear();
            WorkWeekDays.Add(weekDays);
            WorkWeekDays.EndUpdate();

            // Month.
            MonthShowStartTime = Global.Global.UserRegistry.LoadBool(nameof(CalendarConfig), nameof(MonthShowStartTime), MonthShowStartTime);

            MonthShowEndTime = Global.Global.UserRegistry.LoadBool(nameof(CalendarConfig), nameof(MonthShowEndTime), MonthShowEndTime);

            var monthDisplayType = Global.Global.UserRegistry.LoadEnum(nameof(CalendarConfig), nameof(MonthStatusDisplayType), typeof(AppointmentStatusDisplayType));
            if (monthDisplayType != null)
            {
                MonthStatusDisplayType = (AppointmentStatusDisplayType) monthDisplayType;
            }

            MonthShowWeekend = Global.Global.UserRegistry.LoadBool(nameof(CalendarConfig), nameof(MonthShowWeekend), MonthShowWeekend);
            MonthCompressWeekend = Global.Global.UserRegistry.LoadBool(nameof(CalendarConfig), nameof(MonthCompressWeekend), MonthCompressWeekend);

            // The four reads run in order inside one try, so a failure stops the rest. For
            // example, if MonthBack holds text that Convert.ToInt32 cannot parse, MonthForward is
            // already updated while MonthBack, MinMonthInterval and MaxResultsOnInit keep their
            // values. A missing key leaves its field unchanged.
            try
            {
                var monthForward = this._iUserSettingDB.Get("MA.Calendar.MonthForward");
                if (monthForward != null) MonthForward = Convert.ToInt32(monthForward.Value);
                var monthBack = this._iUserSettingDB.Get("MA.Calendar.MonthBack");
                if (monthBack != null) MonthBack = Convert.ToInt32(monthBack.Value);
                var minMonthInterval = this._iUserSettingDB.Get("MA.Calendar.MinMonthInterval");
                if (minMonthInterval != null) MinMonthInterval = Convert.ToInt32(minMonthInterval.Value);
                var maxResultsOnInit = this._iUserSettingDB.Get("MA.Calendar.MaxResultsOnInit");
                if (maxResultsOnInit != null) MaxResultsOnInit = Convert.ToInt32(maxResultsOnInit.Value);

            }
            catch(Exception e)
            {
                Logger.LogError(e, "连接协同服务获取(计划任务)客户端配置异常!");
            }
        }

        /// <summary>
        /// The UserRegistry writes are outside any try, so their exceptions reach the caller and
        /// skip the server save. Only the server writes are logged and swallowed.
        /// </summary>
        public void SaveConfig()
        {
            // Day.
            Global.Global.UserRegistry.StoreEnum(nameof(CalendarConfig), nameof(ViewType), ViewType);
            Global.Global.UserRegistry.StoreBool(nameof(CalendarConfig), nameof(DayShowWorkTimeOnly), DayShowWorkTimeOnly);
            // Times are stored as tick counts, matching the LoadLong reads in LoadConfig.
            Global.Global.UserRegistry.StoreLong(nameof(CalendarConfig), nameof(DayStartTime), DayStartTime.Ticks);
            Global.Global.UserRegistry.StoreLong(nameof(CalendarConfig), nameof(DayEndTime), DayEndTime.Ticks);
            // GetWeekDays folds the collection into one WeekDays value for storage.
            var dayWeek = WorkWeekDays.GetWeekDays();
            Global.Global.UserRegistry.StoreEnum(nameof(CalendarConfig), nameof(WorkWeekDays), dayWeek);

            // Month.
            Global.Global.UserRegistry.StoreBool(nameof(CalendarConfig), nameof(MonthShowStartTime), MonthShowStartTime);
            Global.Global.UserRegistry.StoreBool(nameof(CalendarConfig), nameof(MonthShowEndTime), MonthShowEndTime);
            Global.Global.UserRegistry.StoreEnum(nameof(CalendarConfig), nameof(MonthStatusDisplayType), MonthStatusDisplayType);
            Global.Global.UserRegistry.StoreBool(nameof(CalendarConfig), nameof(MonthShowWeekend), MonthShowWeekend);
            Global.Global.UserRegistry.StoreBool(nameof(CalendarConfig), nameof(MonthCompressWeekend), MonthCompressWeekend);
            
            
            try
            {
                // Each key is saved in its own call for the logged-in user, so a failure part way
                // leaves earlier keys written and later ones not. The keys must match those read
                // in LoadConfig.
                this._iUserSettingDB.SaveOrUpdate(new UserSetting
                {
                    Key = "MA.Calendar.MonthForward",
                    Value = this.MonthForward.ToString(CultureInfo.InvariantCulture),
                    UserId = Global.Global.LoginUserId,
                });
                this._iUserSettingDB.SaveOrUpdate(new UserSetting
                {
                    Key = "MA.Calendar.MonthBack",
                    Value = this.MonthBack.ToString(CultureInfo.InvariantCulture),
                    UserId = Global.Global.LoginUserId,
                });
                this._iUserSettingDB.SaveOrUpdate(new UserSetting
                {
                    Key = "MA.Calendar.MaxResultsOnInit",
                    Value = this.MaxResultsOnInit.ToString(CultureInfo.InvariantCulture),
                    UserId = Global.Global.LoginUserId,
                });
                this._iUserSettingDB.SaveOrUpdate(new UserSetting
                {
                    Key = "MA.Calendar.MinMonthInterval",
                    Value = this.MinMonthInterval.ToString(CultureInfo.InvariantCulture),
                    UserId = Global.Global.LoginUserId,
                });
            }
            catch(Exception e)
            {
                Logger.LogError(e, "连接协同服务设置(计划任务)客户端配置异常!");
            }
        }
    }
}
