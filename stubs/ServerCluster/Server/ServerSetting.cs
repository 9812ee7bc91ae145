// Stand-in for the CRM server's shared assembly: a company-wide setting record.
using System;

namespace PELDEBEX.ServerCluster.Server
{
    /// <summary>
    /// One company-wide setting, kept by the server under its Key.
    /// </summary>
    [Serializable]
    public class ServerSetting
    {
        public string Key { get; set; }

        public string Value { get; set; }
    }
}
