// Stand-in for the CRM server's shared assembly: a per-user setting record.
using System;

namespace PELDEBEX.ServerCluster.Server
{
    /// <summary>
    /// One user's setting, kept by the server under its UserId and Key.
    /// </summary>
    [Serializable]
    public class UserSetting
    {
        public Guid UserId { get; set; }

        public string Key { get; set; }

        public string Value { get; set; }
    }
}
