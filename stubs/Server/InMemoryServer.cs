// Stand-in for the CRM server: keeps what the client stores in memory, for the example and the
// tests. The client connects as the logged-in user, Global.LoginUserId.
using System;
using System.Collections.Generic;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Server.Stub
{
    public class InMemoryServer : IClientImpl, IServerSettingDB, IUserSettingDB
    {
        private readonly Dictionary<string, ServerSetting> _serverSettings = new Dictionary<string, ServerSetting>();
        private readonly Dictionary<Tuple<Guid, string>, UserSetting> _userSettings = new Dictionary<Tuple<Guid, string>, UserSetting>();

        public IServerSettingDB ServerSettingDB => this;

        public IUserSettingDB UserSettingDB => this;

        /// <summary>Forgets everything stored.</summary>
        public void Clear()
        {
            lock (this)
            {
                _serverSettings.Clear();
                _userSettings.Clear();
            }
        }

        ServerSetting IServerSettingDB.Get(string key)
        {
            lock (this)
            {
                return _serverSettings.TryGetValue(key, out var setting) ? Copy(setting) : null;
            }
        }

        void IServerSettingDB.SaveOrUpdate(ServerSetting setting)
        {
            lock (this)
            {
                _serverSettings[setting.Key] = Copy(setting);
            }
        }

        UserSetting IUserSettingDB.Get(string key)
        {
            lock (this)
            {
                return _userSettings.TryGetValue(Tuple.Create(Client.Global.Global.LoginUserId, key), out var setting) ? Copy(setting) : null;
            }
        }

        void IUserSettingDB.SaveOrUpdate(UserSetting setting)
        {
            lock (this)
            {
                _userSettings[Tuple.Create(setting.UserId, setting.Key)] = Copy(setting);
            }
        }

        private static ServerSetting Copy(ServerSetting setting)
        {
            return new ServerSetting { Key = setting.Key, Value = setting.Value };
        }

        private static UserSetting Copy(UserSetting setting)
        {
            return new UserSetting { UserId = setting.UserId, Key = setting.Key, Value = setting.Value };
        }
    }
}
