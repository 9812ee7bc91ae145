using PELDEBEX.ServerCluster.Server;

namespace PELDEBEX.Client.Access.Proxy
{
    /// <summary>
    /// The server's per-user settings, by user and key.
    /// </summary>
    public interface IUserSettingDB
    {
        /// <summary>The connected user's record stored under key, or null.</summary>
        UserSetting Get(string key);

        /// <summary>Stores the record under its UserId and Key, replacing any earlier one.</summary>
        void SaveOrUpdate(UserSetting setting);
    }
}
