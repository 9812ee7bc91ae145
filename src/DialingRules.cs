using PELDEBEX.ServerCluster.Property;
using PELDEBEX.Client.Access.Proxy;

namespace PELDEBEX.Client.Config
{
	/// <summary>
	/// Configuration class that manages automatic dialing rules for phone numbers based on country-specific patterns. 
    /// Central client side configure class, consistent with the server side implementation
	/// </summary>
	public class DialingRules: IClientConfig 
    {
        /// <summary>
        /// Static, so all callers share the last rules loaded; null until LoadConfig runs.
        /// </summary>
        public static ServerCluster.Module.DialingRules Rules;

		private static readonly object _lockHelper = new object();

        private static DialingRules dialingRules = null;

		private readonly IClientImpl _serverProxy;

		private DialingRules()
		{
            _serverProxy = ServerProvider.Server;
        }

        /// <summary>
        /// Return singleton instance
        /// </summary>
        public static DialingRules InstanceOf()
        {
			lock (_lockHelper)
            {
                if (dialingRules == null)
                {
                    dialingRules = new DialingRules();
                }
                return dialingRules;
            }
        }

        /// <summary>
        /// Load configuration from server
        /// </summary>
        public void LoadConfig()
        {
			// The cast fails with an exception if the server returns another type for this config
			// key; a null return leaves Rules null.
			Rules = (ServerCluster.Module.DialingRules)
				_serverProxy.ClientConfigDB.GetConfig(ClientConfigType.PhoneDialingRules);
        }

        /// <summary>
        /// Do nothing
        /// </summary>
        public void SaveConfig()
        {
        }
    }
}
