/*
 * A singleton IClientConfig whose LoadConfig copies the bulk email address from the server's
 * project database into Global.Global.BulkEmailAddress. SaveConfig does nothing, so changes made
 * to that global are not written back from here.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;

namespace PELDEBEX.Client.Config
{
    public class BulkEmailAddress : IClientConfig
    {
        private readonly IClientImpl m_server;
        private static BulkEmailAddress _instance = null;
        private static readonly object LockObject = new object();

        public static BulkEmailAddress InstanceOf()
        {
            lock (LockObject)
            {
                return _instance ?? (_instance = new BulkEmailAddress());
            }
        }

        private BulkEmailAddress()
        {
            // The server is captured once, so every LoadConfig call uses this same server.
            m_server = ServerProvider.Server;
        }

        public void LoadConfig()
        {
            // Each call overwrites the global with whatever the project database returns now.
            Global.Global.BulkEmailAddress = m_server.ProjectDB.GetBulkEmailAddress();
        }

        public void SaveConfig()
        {
        }
    }
}
