/*
 * Keeps four task-list filter flags for the logged-in user and stores them under keys that start
 * with "Task.". InstanceOf hands out one object created on first use. The constructor turns every
 * flag on, LoadConfig lays stored values over those defaults, and SaveConfig writes all four back
 * with the current login's user id.
 */
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class TaskFilter : IClientConfig
    {
        public bool AssignedToMe { get; set; }
        public bool CreatedByMe { get; set; }
        public bool SharedWithMe { get; set; }
        public bool ShowCompleted { get; set; }

        private readonly IUserSettingDB DB;

        private static TaskFilter _Instance = null;
        private static object lockObj = new object();

        /// <summary>
        /// The check and the creation run under one lock, so threads calling at the same time get
        /// one shared instance. The public constructor makes separate objects that this method
        /// never returns.
        /// </summary>
        public static TaskFilter InstanceOf()
        {
            lock (lockObj)
            {
                if (_Instance == null)
                {
                    _Instance = new TaskFilter();
                }
                return _Instance;
            }
        }

        public TaskFilter()
        {
            // The store is fetched once, here, so ServerProvider.Server must be set before the
            // first instance exists.
            DB = ServerProvider.Server.UserSettingDB;

            AssignedToMe = true;
            CreatedByMe = true;
            SharedWithMe = true;
            ShowCompleted = true;
        }

        public void LoadConfig()
        {
            // A key with no stored setting leaves its flag unchanged. For example, if only
            // "Task.ShowCompleted" is stored as "False", the other three flags stay true.
            UserSetting cs1 = DB.Get("Task.AssignedToMe");
            if (cs1 != null)
            {
                bool value;
                // A stored string that bool.TryParse cannot read becomes false, since TryParse
                // gives false on failure. That turns off a flag whose default is true.
                bool.TryParse(cs1.Value, out value);
                this.AssignedToMe = value;
            }

            UserSetting cs2 = DB.Get("Task.CreatedByMe");
            if (cs2 != null)
            {
                bool value;
                bool.TryParse(cs2.Value, out value);
                this.CreatedByMe = value;
            }

            UserSetting cs3 = DB.Get("Task.SharedWithMe");
            if (cs3 != null)
            {
                bool value;
                bool.TryParse(cs3.Value, out value);
                this.SharedWithMe = value;
            }

            UserSetting cs4 = DB.Get("Task.ShowCompleted");
            if (cs4 != null)
            {
                bool value;
                bool.TryParse(cs4.Value, out value);
                this.ShowCompleted = value;
            }
        }

        public void SaveConfig()
        {
            // The four keys here must match the ones read in LoadConfig, and bool.ToString writes
            // "True" or "False", which TryParse reads back.
            DB.SaveOrUpdate(new UserSetting { Key = "Task.AssignedToMe", Value = AssignedToMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Task.CreatedByMe", Value = CreatedByMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Task.SharedWithMe", Value = SharedWithMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Task.ShowCompleted", Value = ShowCompleted.ToString(), UserId = Global.Global.LoginUserId });
        }
    }
}
