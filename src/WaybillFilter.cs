/*
 * Keeps two waybill-list filter flags for the logged-in user and stores them under keys that start
 * with "Waybill.". InstanceOf returns one shared object made on first use. A caller runs
 * LoadConfig to lay stored values over the defaults set in the constructor, and SaveConfig to
 * write the flags back.
 */
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class WaybillFilter : IClientConfig
    {
        public bool CreatedByMe { get; set; }
        public bool SharedWithMe { get; set; }

        private readonly IUserSettingDB DB;

        private static WaybillFilter _Instance = null;
        private static object lockObj = new object();

        /// <summary>
        /// Creation happens under one lock, so threads calling at the same time on first use get
        /// the same instance. Objects built through the public constructor are separate from it.
        /// </summary>
        public static WaybillFilter InstanceOf()
        {
            lock (lockObj)
            {
                if (_Instance == null)
                {
                    _Instance = new WaybillFilter();
                }
                return _Instance;
            }
        }

        public WaybillFilter()
        {
            // The store is read once, at construction, so ServerProvider.Server must be set before
            // the first instance is made.
            DB = ServerProvider.Server.UserSettingDB;

            CreatedByMe = true;
            SharedWithMe = true;
        }

        public void LoadConfig()
        {
            // A missing key leaves its flag at the current value. A value bool.TryParse rejects
            // sets the flag to false, since TryParse gives false on failure.
            UserSetting cs1 = DB.Get("Waybill.CreatedByMe");
            if (cs1 != null)
            {
                bool value;
                bool.TryParse(cs1.Value, out value);
                this.CreatedByMe = value;
            }
            UserSetting cs2 = DB.Get("Waybill.SharedWithMe");
            if (cs2 != null)
            {
                bool value;
                bool.TryParse(cs2.Value, out value);
                this.SharedWithMe = value;
            }
        }

        public void SaveConfig()
        {
            // Flags are saved as "True" or "False" under the keys LoadConfig reads, tagged with
            // the current login's user id.
            DB.SaveOrUpdate(new UserSetting { Key = "Waybill.CreatedByMe", Value = CreatedByMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Waybill.SharedWithMe", Value = SharedWithMe.ToString(), UserId = Global.Global.LoginUserId });
        }
    }
}
