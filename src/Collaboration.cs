/*
 * Keeps per-account settings for instant-messaging clients in a process-wide singleton, with one
 * ClientConfiguration per IMAccountType held in a Hashtable. LoadConfig rebuilds the entries for
 * two account types from the per-user registry, each under a subkey named after the enum member.
 * SaveConfig writes every entry back to the same subkeys. The get and set methods look an account
 * type up in that table; before LoadConfig has run the table is empty, so every getter returns
 * false and every setter does nothing. Connection status lives only in memory and is never written
 * to the registry.
 */
using PELDEBEX.Client.Language;
using PELDEBEX.ServerCluster.IM;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Collaboration config for IM clients
    /// </summary>
    public class Collaboration : IClientConfig
    {
        /// <summary>
        /// Client configuration
        /// </summary>
        private class ClientConfiguration
        {
            /// <summary>
            /// Also used by saveConfig to build the registry subkey, so it must match the table key
            /// the entry is stored under.
            /// </summary>
            public IMAccountType AccountType;
            /// <summary>
            /// The initial values of IfEnable, IfStart and IfShutdown are overwritten by
            /// loadConfig, which sets all three from the registry.
            /// </summary>
            public bool IfEnable = true;
            public bool IfStart = true;
            public bool IfShutdown = false;
            /// <summary>
            /// Runtime only: not loaded or saved, and reset to false whenever LoadConfig replaces
            /// the entry with a new object.
            /// </summary>
            public bool IfConnected = false;
        }
        
        /// <summary>
        /// Singleton instance
        /// </summary>
        public static Collaboration instanceOf()
        {
            // The lock makes the null check and the creation atomic, so concurrent first callers
            // all receive the same instance.
            lock (m_instanceLock)
            {
                if (m_instance == null)
                    m_instance = new Collaboration();
                return m_instance;
            }
        }

        /// <summary>
        /// config list
        /// </summary>
        private System.Collections.Hashtable m_clientTable = new System.Collections.Hashtable();

        /// <summary>
        /// Constructor
        /// </summary>
        private Collaboration()
        {}

        /// <summary>
        /// get ConnectionStatus
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <returns>IfConnected</returns>
        public bool getConnectionStatus(IMAccountType accountType)
        {
            // Hashtable returns null for a key it does not hold, and casting null succeeds, so an
            // unknown or not-yet-loaded account type takes the false result below.
            ClientConfiguration configuration =
                (ClientConfiguration) m_clientTable[accountType];
            if (configuration == null)
                return false;

            return configuration.IfConnected;
        }
        /// <summary>
        /// set ConnectionStatus
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <param name="ifConnected">IfConnected</param>
        public void setConnectionStatus(IMAccountType accountType,
            bool ifConnected)
        {
            // Changes the stored object in place; an account type without an entry is ignored
            // rather than added, so the flag cannot be set before LoadConfig.
            ClientConfiguration configuration =
                (ClientConfiguration) m_clientTable[accountType];
            if (configuration != null)
                configuration.IfConnected = ifConnected;
        }

        /// <summary>
        /// get enable
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <returns>IfEnable</returns>
        public bool getEnable(IMAccountType accountType)
        {
            ClientConfiguration configuration =
                (ClientConfiguration)m_clientTable[accountType];
            if (configuration == null)
                return false;

            return configuration.IfEnable;
        }

        /// <summary>
        /// get OOB
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <returns>IfStart</returns>
        public bool getStart(IMAccountType accountType)
        {
            ClientConfiguration configuration =
                (ClientConfiguration)m_clientTable[accountType];
            if (configuration == null)
                return false;

            return configuration.IfStart;
        }
        /// <summary>
        /// get ShutDown
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <returns>IfShutdown</returns>
        public bool getShutDown(IMAccountType accountType)
        {
            ClientConfiguration configuration =
                (ClientConfiguration)m_clientTable[accountType];
            if (configuration == null)
                return false;

            return configuration.IfShutdown;
        }
        /// <summary>
        /// ste Enalbe
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <param name="ifEnable">IfEnable</param>
        public void setEnalbe(IMAccountType accountType,
            bool ifEnable)
        {
            ClientConfiguration configuration =
                (ClientConfiguration)m_clientTable[accountType];
            if (configuration != null)
                configuration.IfEnable = ifEnable;
        }
        /// <summary>
        /// set OOB
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <param name="ifStart">IfStart</param>
        public void setStart(IMAccountType accountType,
            bool ifStart)
        {
            ClientConfiguration configuration =
                (ClientConfiguration)m_clientTable[accountType];
            if (configuration != null)
                configuration.IfStart = ifStart;
        }
        /// <summary>
        /// set ShutDown
        /// </summary>
        /// <param name="accountType">account type</param>
        /// <param name="ifShutdown">IfShutdown</param>
        public void setShutDown(IMAccountType accountType,
            bool ifShutdown)
        {
            ClientConfiguration configuration =
                (ClientConfiguration)m_clientTable[accountType];
            if (configuration != null)
                configuration.IfShutdown = ifShutdown;
        }

        /// <summary>
        /// The table only gains entries here, so it holds at most these two account types; calling
        /// LoadConfig again builds new objects, discarding unsaved in-memory changes and resetting
        /// connection status to false.
        /// </summary>
        public void LoadConfig()
        {
            ClientConfiguration configuration;

            configuration = loadConfig(IMAccountType.eWelvifenIM);
            m_clientTable[IMAccountType.eWelvifenIM] = configuration;

            configuration = loadConfig(IMAccountType.eMSN);
            m_clientTable[IMAccountType.eMSN] = configuration;
        }
        /// <summary>
        /// Writes each loaded entry to its own subkey; Hashtable enumeration order is unspecified
        /// but does not matter because entries touch different subkeys. If nothing was loaded,
        /// nothing is written.
        /// </summary>
        public void SaveConfig()
        {
            System.Collections.IDictionaryEnumerator enumerator =
                m_clientTable.GetEnumerator();
            while(enumerator.MoveNext())
            {
                ClientConfiguration configuration =
                    (ClientConfiguration) enumerator.Value;
                saveConfig(configuration);
            }
        }

        public bool IsUserRegistry { get { return true; } }

        private ClientConfiguration loadConfig(
            IMAccountType accountType)
        {
            // The enum member name forms the last path segment, so renaming an IMAccountType
            // member moves where its settings are read and written.
            string subKey = string.Format(
                "Software\\Welvifen Vision\\InfoFlo\\{0}",
                accountType.ToString());
            ClientConfiguration configuration = new ClientConfiguration();
            configuration.AccountType = accountType;
            // These three value names must stay in step with those in saveConfig: Enabled maps to
            // IfEnable, LaunchStart to IfStart and ShutdownExit to IfShutdown.
            configuration.IfEnable = PELDEBEX.Client.Global.Global.UserRegistry.LoadBool(subKey, 
                "Enabled");
            configuration.IfStart = PELDEBEX.Client.Global.Global.UserRegistry.LoadBool(subKey,
                "LaunchStart");
            configuration.IfShutdown = PELDEBEX.Client.Global.Global.UserRegistry.LoadBool(subKey, 
                "ShutdownExit");

            return configuration;

        }
        private void saveConfig(
            ClientConfiguration configuration)
        {
            string subKey = string.Format(
                "Software\\Welvifen Vision\\InfoFlo\\{0}",
                configuration.AccountType.ToString());
            PELDEBEX.Client.Global.Global.UserRegistry.StoreBool(subKey, 
                "Enabled", configuration.IfEnable);
            PELDEBEX.Client.Global.Global.UserRegistry.StoreBool(subKey, 
                "LaunchStart", configuration.IfStart);
            PELDEBEX.Client.Global.Global.UserRegistry.StoreBool(subKey, 
                "ShutdownExit", configuration.IfShutdown);

        }


        #region Internal Data
        
        /// <summary>
        /// Created lazily by instanceOf while holding m_instanceLock.
        /// </summary>
        private static Collaboration m_instance = null;
        private static object m_instanceLock = new object();

        #endregion

    }
}
