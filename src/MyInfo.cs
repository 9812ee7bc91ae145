using PELDEBEX.Client.Global; 

namespace PELDEBEX.Client.Config
{
	/// <summary>
	/// An empty section with no settings to load or save, kept so the Manager list stays complete.
	/// </summary>
	public class MyInfo : IClientConfig
	{
		// Singleton
		private static readonly object semaphore = new object();
		private static MyInfo instance;

		private MyInfo()
		{
		}

		public static MyInfo InstanceOf()
		{
			// only one process, even in multithreads
			lock (semaphore)
			{
				if (instance == null)
                    instance = new MyInfo();
				return instance;
			}
		}

        /// <summary>
        /// Load config
        /// </summary>
        public void LoadConfig()
        {
        }

        /// <summary>
        /// Save config
        /// </summary>
        public void SaveConfig()
        {
        }
	}
}
