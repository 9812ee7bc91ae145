// Stand-in for the CRM server's shared assembly: the contact birthday reminder settings.
using System;
using System.Collections.Generic;

namespace PELDEBEX.ServerCluster.Module
{
    public class BirthdaySetting
    {
        /// <summary>Whom the reminder goes to.</summary>
        public enum NotificationUserType
        {
            User,
            AllUsers,
        }

        public NotificationUserType NotificationType { get; set; }

        /// <summary>Each user's time of day for the reminder.</summary>
        public Dictionary<Guid, TimeSpan> ReminderTimes { get; set; }

        /// <summary>Each user's time zone.</summary>
        public Dictionary<Guid, TimeZoneInfo> TimeZoneInfos { get; set; }
    }
}
