/*
 * Keeps three saved-search filter flags and stores each as "True" or "False" text in the per-user
 * settings store under its own SavedSearchFilter key. The constructor sets every flag on,
 * LoadConfig overwrites each flag whose key exists, and SaveConfig writes all three with the
 * logged-in user's id.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Config
{
    public class SavedSearchFilter : IClientConfig
    {
        private bool AssignedToMeField;
        private bool CreatedByMeField;
        private bool SharedWithMeField;

        private readonly IUserSettingDB _userSettingDB = ServerProvider.Server.UserSettingDB;

       static private SavedSearchFilter _instance = null;
        static readonly object m_instanceLock = new object();

        public bool AssignedToMe
        {
            get { return AssignedToMeField; }
            set { AssignedToMeField = value; }
        }

        public bool CreatedByMe
        {
            get { return CreatedByMeField; }
            set { CreatedByMeField = value; }
        }

        public bool SharedWithMe
        {
            get { return SharedWithMeField; }
            set { SharedWithMeField = value; }
        }

        /// <summary>
        /// Creates the shared instance once under the lock. The public constructor still allows
        /// separate instances that do not share these flags.
        /// </summary>
        public static SavedSearchFilter InstanceOf()
        {
            lock (m_instanceLock)
            {
                _instance ??= new SavedSearchFilter();
                return _instance;
            }
        }
        //Constructor
        public SavedSearchFilter()
        {
            // Every flag starts on, and it stays on after LoadConfig if its key is not stored.
            AssignedToMe = true;
            CreatedByMe = true;
            SharedWithMe = true;
        }

        public void LoadConfig()
        {
            var retObj = _userSettingDB.Get("SavedSearchFilter.AssignedToMe");
            if (retObj != null)
            {
                // An unparsable or null stored value makes result false, so the flag turns off
                // rather than keeping its previous value.
                bool.TryParse(retObj.Value, out var result);
                AssignedToMe = result;
            }

            retObj = _userSettingDB.Get("SavedSearchFilter.CreatedByMe");
            if (retObj != null)
            {
                bool.TryParse(retObj.Value, out var result);
                CreatedByMe = result;
            }

            retObj = _userSettingDB.Get("SavedSearchFilter.SharedWithMe");
            if (retObj != null)
            {
                bool.TryParse(retObj.Value, out var result);
                SharedWithMe = result;
            }
        }

        public void SaveConfig()
        {
            // Each flag is written by its own call. There is no catch here, so a failure leaves
            // earlier flags saved and propagates to the caller.
            _userSettingDB.SaveOrUpdate(new UserSetting
            {
                Key = "SavedSearchFilter.AssignedToMe",
                Value = AssignedToMe.ToString(),
                UserId = Global.Global.LoginUserId
            });
            _userSettingDB.SaveOrUpdate(new UserSetting
            {
                Key = "SavedSearchFilter.CreatedByMe",
                Value = CreatedByMe.ToString(),
                UserId = Global.Global.LoginUserId
            });
            _userSettingDB.SaveOrUpdate(new UserSetting
            {
                Key = "SavedSearchFilter.SharedWithMe",
                Value = SharedWithMe.ToString(),
                UserId = Global.Global.LoginUserId
            });
        }
    }
}
