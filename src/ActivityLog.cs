/*
 * Keeps the retention periods, in days, for calendar, email and scan items as public static values
 * that default to 180, and copies them from and to the user registry. The singleton is only an
 * entry point for IClientConfig: LoadConfig and SaveConfig read and write the statics under Prefix
 * and the three keys.
 */
using System;

using PELDEBEX.Client.Global;
using PELDEBEX.Library.Registry;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Config
{
    public partial class ActivityLog : IClientConfig
    {
        private static ActivityLog _instance;
        private static readonly object LockObject = new object();
        private static readonly XmlRegistry UserRegistry = Global.Global.UserRegistry;

        /// <summary>
        /// These are static, so every caller shares one value per type whether or not the singleton
        /// was created. They hold 180 until LoadConfig reads a stored value.
        /// </summary>
        public static int CalendarDaysToKeep = 180;
        public static int EmailDaysToKeep = 180;
        public static int ScanDaysToKeep = 180;

        public static ActivityLog InstanceOf()
        {
            lock (LockObject)
            {
                return _instance ?? (_instance = new ActivityLog());
            }
        }

        private ActivityLog()
        {
        }

        /// <summary>
        /// Maps an item type to its current static value, so a later LoadConfig changes what this
        /// returns. An unmapped type throws instead of falling back to a default.
        /// </summary>
        public static int GetDaysToKeep(ItemType itemType)
        {
            switch (itemType)
            {
                case ItemType.CALENDAR: return CalendarDaysToKeep;
                case ItemType.EMAIL: return EmailDaysToKeep;
                case ItemType.SCAN: return ScanDaysToKeep;
                default: throw new ArgumentOutOfRangeException(nameof(itemType));
            }
        }

        public void LoadConfig()
        {
            var configValue = UserRegistry.LoadInt(Prefix, CalendarKey);
            // A result of -1 is taken as no stored value and leaves the current setting alone. For
            // example, a stored 90 sets CalendarDaysToKeep to 90, while -1 keeps 180.
            if (configValue != -1)
            {
                CalendarDaysToKeep = configValue;
            }

            configValue = UserRegistry.LoadInt(Prefix, EmailKey);
            if (configValue != -1)
            {
                EmailDaysToKeep = configValue;
            }

            configValue = UserRegistry.LoadInt(Prefix, ScanKey);
            if (configValue != -1)
            {
                ScanDaysToKeep = configValue;
            }
        }

        public void SaveConfig()
        {
            // Writes all three values, so values never loaded from the registry are stored as
            // their defaults.
            UserRegistry.StoreInt(Prefix, CalendarKey, CalendarDaysToKeep);
            UserRegistry.StoreInt(Prefix, EmailKey, EmailDaysToKeep);
            UserRegistry.StoreInt(Prefix, ScanKey, ScanDaysToKeep);
        }
    }
}
