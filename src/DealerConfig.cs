/*
 * Lazily created singleton that satisfies IClientConfig, but its LoadConfig and SaveConfig have
 * empty bodies, so calling them reads and writes no settings at all.
 */
namespace PELDEBEX.Client.Config
{
    public class DealerConfig : IClientConfig
    {

        private static DealerConfig _instance = null;
        private static object LockObject = new object();

        public static DealerConfig InstanceOf()
        {
            lock (LockObject)//為了Thread-Safe，避免快顯兩次
            {
                if (_instance == null) { _instance = new DealerConfig(); }//類別第一次被new的時候必須要是ThreadSafe
            }
            return _instance;
        }

        private DealerConfig()
        {
        }

        public void LoadConfig()
        {
        }

        public void SaveConfig()
        {
        }
    }
}
