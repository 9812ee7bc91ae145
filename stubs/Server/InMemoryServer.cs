// Stand-in for the CRM server: keeps what the client stores in memory, for the example and the
// tests. The client connects as the logged-in user, Global.LoginUserId.
using System;
using System.Collections.Generic;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.AudioVisual;
using PELDEBEX.ServerCluster.Property;
using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Server.Stub
{
    public class InMemoryServer : IClientImpl, IServerSettingDB, IUserSettingDB, IClientConfigDB, IUserExtensionDB, IAVServer, IProjectDB
    {
        private readonly Dictionary<string, ServerSetting> _serverSettings = new Dictionary<string, ServerSetting>();
        private readonly Dictionary<Tuple<Guid, string>, UserSetting> _userSettings = new Dictionary<Tuple<Guid, string>, UserSetting>();

        public IServerSettingDB ServerSettingDB => this;

        public IUserSettingDB UserSettingDB => this;

        public IClientConfigDB ClientConfigDB => this;

        public IUserExtensionDB UserExtensionDB => this;

        public IAVServer AVServer => this;

        public IProjectDB ProjectDB => this;

        /// <summary>The configs the server hands every client, by kind.</summary>
        public Dictionary<ClientConfigType, object> ClientConfigs { get; } = new Dictionary<ClientConfigType, object>();

        /// <summary>Every user's phone extensions.</summary>
        public List<UserExtension> Extensions { get; } = new List<UserExtension>();

        /// <summary>The extension updates the audio-visual server received, in order.</summary>
        public List<Tuple<UserExtension, AudioVisualAction>> AudioVisualUpdates { get; } = new List<Tuple<UserExtension, AudioVisualAction>>();

        /// <summary>The project's bulk e-mail address.</summary>
        public string BulkEmailAddress { get; set; }

        /// <summary>While set, reading a company-wide setting throws, as on a lost connection.</summary>
        public bool Disconnected { get; set; }

        /// <summary>Forgets everything stored.</summary>
        public void Clear()
        {
            lock (this)
            {
                _serverSettings.Clear();
                _userSettings.Clear();
                ClientConfigs.Clear();
                Extensions.Clear();
                AudioVisualUpdates.Clear();
                BulkEmailAddress = null;
            }
        }

        object IClientConfigDB.GetConfig(ClientConfigType type)
        {
            lock (this)
            {
                return ClientConfigs.TryGetValue(type, out var config) ? config : null;
            }
        }

        IList<UserExtension> IUserExtensionDB.Read(Guid userId)
        {
            lock (this)
            {
                return Extensions.FindAll(extension => extension.UserId == userId).ConvertAll(Copy);
            }
        }

        void IUserExtensionDB.Update(UserExtension extension)
        {
            lock (this)
            {
                var index = Extensions.FindIndex(stored => stored.UserId == extension.UserId && stored.Extension == extension.Extension);
                if (index >= 0)
                {
                    Extensions[index] = Copy(extension);
                }
            }
        }

        void IAVServer.UpdateExtension(UserExtension extension, AudioVisualAction action)
        {
            lock (this)
            {
                AudioVisualUpdates.Add(Tuple.Create(Copy(extension), action));
            }
        }

        string IProjectDB.GetBulkEmailAddress()
        {
            return BulkEmailAddress;
        }

        ServerSetting IServerSettingDB.Get(string key)
        {
            if (Disconnected)
            {
                throw new InvalidOperationException("The connection to the server is lost.");
            }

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

        private static UserExtension Copy(UserExtension extension)
        {
            return new UserExtension { Extension = extension.Extension, UserId = extension.UserId, RecordingEnabled = extension.RecordingEnabled };
        }

        private static UserSetting Copy(UserSetting setting)
        {
            return new UserSetting { UserId = setting.UserId, Key = setting.Key, Value = setting.Value };
        }
    }
}
