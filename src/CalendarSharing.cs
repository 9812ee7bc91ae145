/*
 * Holds the calendar sharing option AppointmentsPrivateByDefault in one shared instance, stored
 * per user in the server's user settings under MA.Calendar.AppointmentsPrivateByDefault.
 * LoadConfig moves any older value found in UserRegistry to the server, then always takes the
 * server value, treating a missing setting as false.
 */
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class CalendarSharing : IClientConfig
    {
        private readonly IClientImpl _iClientSetting;

        public bool AppointmentsPrivateByDefault;
		public bool AlwaysSendMeetingResponsesToUser;


        private static CalendarSharing _config;

        private static readonly object Lock = new object();

        public static CalendarSharing InstanceOf()
        {
            lock (Lock)
            {
                return _config ?? (_config = new CalendarSharing());
            }
        }

        public void LoadConfig()
        {
            //AppointmentsPrivateByDefault
            var appointmentsPrivate = Global.Global.UserRegistry.LoadKey(nameof(CalendarSharing), nameof(AppointmentsPrivateByDefault));
            if (!string.IsNullOrWhiteSpace(appointmentsPrivate))
            {
                AppointmentsPrivateByDefault =
                    appointmentsPrivate.EqualsInvariant(true.ToString());
                // Saving before DeleteKey means the local value is removed only after the server
                // accepted it. If SaveConfig throws, the registry entry stays and the move reruns
                // on the next load.
                this.SaveConfig();
                Global.Global.UserRegistry.DeleteKey(nameof(CalendarSharing));
            }
            var userSetting = this._iClientSetting.UserSettingDB.Get("MA.Calendar.AppointmentsPrivateByDefault");
            // Only a value matching true.ToString(), which is "True", turns the option on.
            AppointmentsPrivateByDefault = userSetting != null && userSetting.Value.EqualsInvariant(true.ToString());
        }

        public void SaveConfig()
        {
            var userSetting = new PELDEBEX.ServerCluster.Server.UserSetting();
            userSetting.Key = "MA.Calendar.AppointmentsPrivateByDefault";
            userSetting.UserId = Global.Global.LoginUserId;
            userSetting.Value = this.AppointmentsPrivateByDefault.ToString();
            this._iClientSetting.UserSettingDB.SaveOrUpdate(userSetting);
        }

        public CalendarSharing()
        {
            this._iClientSetting = ServerProvider.Server;
        }
    }
}
