using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The server's company-wide settings, by key.
    /// </summary>
    public interface IServerSettingDB
    {
        /// <summary>The record stored under key, or null.</summary>
        ServerSetting Get(string key);

        /// <summary>Stores the record under its Key, replacing any earlier one.</summary>
        void SaveOrUpdate(ServerSetting setting);
    }
}
