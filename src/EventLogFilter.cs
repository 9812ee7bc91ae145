/*
 * Holds the user's event log filter, made of a timestamp choice, a list of integer type codes and
 * a list of user ids. It persists the filter as three user settings on the server under keys
 * prefixed "EventLogFilter.". Lists are stored as comma-joined text and parsed back, dropping
 * entries that do not parse. Types and Users start null, so LoadConfig, or setting both lists,
 * must come before SaveConfig or IsDefault.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Config
{
    public class EventLogFilter : IClientConfig
    {
        #region Singleton 

        private static EventLogFilter m_instance;
        private static readonly object m_instanceLock = new object();
        public static EventLogFilter InstanceOf()
        {
            lock (m_instanceLock)
            {
                return m_instance ?? (m_instance = new EventLogFilter());
            }
        }

        #endregion
        /// <summary>
        /// Defaults to the same localized string IsDefault compares against; LoadConfig keeps this
        /// value when no stored timestamp exists.
        /// </summary>
        public string Timestamp = LanguageService.GetString("EventLog.Filter.All");
        public IList<int> Types
        {
            get { return m_types; }
            set { m_types = value; }
        }
        public IList<Guid> Users
        {
            get { return m_users; }
            set { m_users = value; }
        }

        private IList<int> m_types;
        private IList<Guid> m_users;

        public EventLogFilter()
        {
            // The settings store is read once here and kept in Server, so both load and save go
            // through the store current at construction.
            Server = ServerProvider.Server.UserSettingDB;
        }
        private PELDEBEX.Client.Access.Proxy.IUserSettingDB Server { get; set; }

        public void LoadConfig()
        {
            UserSetting userSetting = Server.Get("EventLogFilter.Timestamp");
            if (userSetting != null)
                Timestamp = userSetting.Value;

            Types = LoadList("Types");
            Users = LoadUsers();
        }

        /// <summary>
        /// A missing or empty setting yields an empty list, never null; ids that fail Guid.TryParse
        /// are skipped.
        /// </summary>
        private IList<Guid> LoadUsers()
        {
            var users = new List<Guid>();
            UserSetting userSetting = Server.Get("EventLogFilter.Users");
            string usersStr = "";
            if (userSetting != null)
                usersStr = userSetting.Value;
            if (string.IsNullOrEmpty(usersStr) == false)
            {
                string[] userIdsStr = usersStr.Split(
                    new[] { ",", }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string userIdStr in userIdsStr)
                {
                    Guid id;
                    if (Guid.TryParse(userIdStr, out id))
                        users.Add(id);
                }
            }
            return users;
        }

        public void SaveConfig()
        {
            Server.SaveOrUpdate(new UserSetting
            {
                Key = "EventLogFilter.Timestamp",
                Value = Timestamp,
                UserId = Global.Global.LoginUserId
            });

            SaveList("Types", Types);
            SaveUsers(Users);
        }

        private void SaveUsers(IList<Guid> users)
        {
            string[] usersStr = (from x in users select x.ToString()).ToArray();
            // Users are written as Guid strings joined by a comma and a space, the text LoadUsers
            // splits on commas.
            string joinStr = string.Join(", ", usersStr);
            Server.SaveOrUpdate(new UserSetting
            {
                Key = "EventLogFilter.Users",
                Value = joinStr,
                UserId = Global.Global.LoginUserId
            });
        }

        public bool IsUserRegistry { get { return true; } }

        private IList<int> LoadList(string id)
        {
            var list = new List<int>();
            UserSetting userSetting = Server.Get("EventLogFilter." + id);
            string str = "";
            if (userSetting != null)
                str = userSetting.Value;
            // Example: "3,x,,5" gives [3, 5]; the empty entry is removed by the split option and
            // "x" fails to parse.
            if (string.IsNullOrEmpty(str) == false)
            {
                string[] itemsStr = str.Split(
                    new[] { ",", }, StringSplitOptions.RemoveEmptyEntries);
                foreach (string itemStr in itemsStr)
                {
                    int item;
                    if (int.TryParse(itemStr, out item))
                        list.Add(item);
                }
            }
            return list;
        }

        private void SaveList(string id, IEnumerable<int> list)
        {
            string[] itemsStr = (from x in list select x.ToString()).ToArray();
            // Types [3, 7] is stored as "3, 7"; LoadList splits it into "3" and " 7", and
            // int.TryParse's default style allows the leading space, so both come back. An empty
            // list saves as an empty string, which loads as an empty list.
            string joinStr = string.Join(", ", itemsStr);
            Server.SaveOrUpdate(new UserSetting
            {
                Key = "EventLogFilter." + id,
                Value = joinStr,
                UserId = Global.Global.LoginUserId
            });
        }

        /// <summary>
        /// True only when the timestamp is the localized "all" text and both lists are empty;
        /// throws if either list is still null.
        /// </summary>
        public bool IsDefault
        {
            get
            {
                return Timestamp == LanguageService.GetString("EventLog.Filter.All")
                    && !Types.Any()
                    && !Users.Any();
            }
        }
    }
}
