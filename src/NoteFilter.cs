/*
 * Keeps two note-list filter flags for the logged-in user and stores them in the user-setting
 * store under keys that start with "Note.". InstanceOf returns one shared object that is created
 * on first use. A caller runs LoadConfig to lay stored values over the constructor defaults, then
 * SaveConfig to write the current values back.
 */
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;

namespace PELDEBEX.Client.Config
{
    public class NoteFilter: IClientConfig
    {
        public  bool  CreatedByMe  { get; set; }
        public  bool  SharedWithMe { get; set; }

        private readonly IUserSettingDB DB; 

        private static NoteFilter _Instance = null;
        private  static  object lockObj = new object();

        /// <summary>
        /// The null check and the creation run under one lock, so threads that call at the same
        /// time on first use all get the same object. The constructor is public, and an object
        /// built with it directly is a separate instance.
        /// </summary>
        public static NoteFilter InstanceOf()
        {
            lock (lockObj)
            {
                if (_Instance == null)
                {
                    _Instance = new NoteFilter();
                }
                return _Instance;
            }
        }

        public NoteFilter()
        {
            // The store is read once, here, so ServerProvider.Server must be set before the first
            // instance is made.
            DB = ServerProvider.Server.UserSettingDB;

            CreatedByMe = true;
            SharedWithMe = true;
        }

        public void LoadConfig()
        {
            // A missing key keeps the current value. A stored string that bool.TryParse rejects,
            // such as "yes", sets the flag to false, because TryParse sets its out value to false
            // when it fails.
            UserSetting cs1 = DB.Get("Note.CreatedByMe");
            if (cs1 != null)
            {
                bool value;
                bool.TryParse(cs1.Value, out value);
                this.CreatedByMe = value;
            }
            UserSetting cs2 = DB.Get("Note.SharedWithMe");
            if (cs2 != null)
            {
                bool value;
                bool.TryParse(cs2.Value, out value);
                this.SharedWithMe = value;
            }
        }

        public void SaveConfig()
        {
            // Flags are written as "True" or "False", and LoadConfig reads these back with
            // bool.TryParse, which ignores case.
            DB.SaveOrUpdate(new UserSetting { Key = "Note.CreatedByMe", Value = CreatedByMe.ToString(), UserId = Global.Global.LoginUserId });
            DB.SaveOrUpdate(new UserSetting { Key = "Note.SharedWithMe", Value = SharedWithMe.ToString(), UserId = Global.Global.LoginUserId });
        }
    }
}
