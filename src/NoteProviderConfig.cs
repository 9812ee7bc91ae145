/*
 * Keeps the default note provider in a user registry key through one lazily created shared
 * instance. LoadConfig copies a stored non-empty value into the static DefaultProvider field, and
 * SaveConfig writes that field back under the same key and value name. Because the field is
 * static, every caller sees the same value whichever instance it reaches.
 */
using PELDEBEX.Client.Global;
namespace PELDEBEX.Client.Config
{
    public class NoteProviderConfig : IClientConfig
    {
        private const string m_NoteConfigKey = "Software\\Welvifen Vision\\InfoFlo\\NoteProviderConfig";
        private static NoteProviderConfig m_instance = null;
        private static object m_instanceLock = new object();
        public static string DefaultProvider;

        public static NoteProviderConfig instanceOf()
        {
            // The lock means that threads calling at the same time still create only one instance.
            lock (m_instanceLock)
            {
                if ( m_instance == null )
                    m_instance = new NoteProviderConfig();
                return m_instance;
            } 
        }

        private NoteProviderConfig()
        {

        }

        #region Read and Write Config Settings from/to Registry

        public void LoadConfig()
        {
            //read values from the Registry
            string sDefaultProvider = Global.Global.UserRegistry.LoadKey(m_NoteConfigKey, "DefaultProvider");
            // A missing or empty stored value leaves DefaultProvider unchanged, so it does not
            // clear a value that was set earlier.
            if (sDefaultProvider != null && sDefaultProvider.Length > 0)
                DefaultProvider = sDefaultProvider;
        }

        public void SaveConfig()
        {
            Global.Global.UserRegistry.StoreKey(m_NoteConfigKey, "DefaultProvider", DefaultProvider);
        }

        #endregion

        public bool IsUserRegistry
        {
            get { return true; }
        }
    }
}
