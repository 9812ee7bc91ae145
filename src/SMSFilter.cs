/*
 * Keeps three SMS filter choices and stores each as text in the per-user settings store under its
 * own SMSFilter key. The constructor sets defaults, LoadConfig overwrites each value whose key
 * exists, and SaveConfig writes all three tagged with the logged-in user's id.
 */
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Config
{
    [Serializable]
    public class SMSFilter : IClientConfig
    {
        private bool m_createdByMe;
        private bool m_sharedWithMe;
        private KnownUnknown m_showKnownUnknownOptions;
        private readonly IUserSettingDB _userSettingDB = ServerProvider.Server.UserSettingDB;

        static private SMSFilter m_instance = null;
        static readonly object m_instanceLock = new object();

        public bool CreatedByMe
        {
            get { return m_createdByMe; }
            set { m_createdByMe = value; }
        }

        public bool SharedWithMe
        {
            get { return m_sharedWithMe; }
            set { m_sharedWithMe = value; }
        }

        public KnownUnknown ShowKnownUnknownOptions
        {
            get { return m_showKnownUnknownOptions; }
            set { m_showKnownUnknownOptions = value; }
        }

        /// <summary>
        /// Private alias for the user settings store, used by both load and save.
        /// </summary>
        IUserSettingDB Server
        {
            get { return _userSettingDB; }
        }

        /// <summary>
        /// Returns one shared instance created under the lock. The constructor is public, though,
        /// so other instances can exist and do not share state with this one.
        /// </summary>
        public static SMSFilter InstanceOf()
        {
            lock (m_instanceLock)
            {
                return m_instance ??= new SMSFilter();
            }
        }

        //Constructor
        public SMSFilter()
        {
            CreatedByMe = true;
            SharedWithMe = true;
            ShowKnownUnknownOptions = KnownUnknown.Both;
        }

        public void LoadConfig()
        {
            var retObj = Server.Get("SMSFilter.CreatedByMe");
            if (retObj != null)
            {
                // bool.ToString writes "True" or "False", which TryParse reads back. An unparsable
                // or null Value makes result false, so it turns the option off instead of keeping
                // the default.
                bool.TryParse(retObj.Value, out var result);
                CreatedByMe = result;
            }

            retObj = Server.Get("SMSFilter.SharedWithMe");
            if (retObj != null)
            {
                bool.TryParse(retObj.Value, out var result);
                SharedWithMe = result;
            }

            retObj = Server.Get("SMSFilter.ShowKnown");
            if (retObj != null)
            {
                // Case-insensitive, so stored names parse in any casing. A failed parse leaves
                // result at the enum's default, zero, which then replaces the current value.
                System.Enum.TryParse(retObj.Value, true, out KnownUnknown result);
                ShowKnownUnknownOptions = result;
            }
        }

        public void SaveConfig()
        {
            // Three independent writes; an exception on one leaves earlier keys saved and
            // propagates to the caller.
            Server.SaveOrUpdate(new UserSetting
            {
                Key = "SMSFilter.CreatedByMe",
                Value = CreatedByMe.ToString(),
                UserId = Global.Global.LoginUserId
            });
            Server.SaveOrUpdate(new UserSetting
            {
                Key = "SMSFilter.SharedWithMe",
                Value = SharedWithMe.ToString(),
                UserId = Global.Global.LoginUserId
            });
            Server.SaveOrUpdate(new UserSetting
            {
                Key = "SMSFilter.ShowKnown",
                Value = ShowKnownUnknownOptions.ToString(),
                UserId = Global.Global.LoginUserId
            });
        }
    }
}
