/*
 * Lazily created singleton that satisfies IClientConfig, but its LoadConfig and SaveConfig have
 * empty bodies, so loading or saving it reads and writes nothing.
 */
namespace PELDEBEX.Client.Config
{
    public class Database : IClientConfig
    {

        private static Database _instance = null;
        private static object LockObject = new object();

        public static Database InstanceOf()
        {
            lock (LockObject)//為了Thread-Safe，避免快顯兩次
            {
                if (_instance == null) { _instance = new Database(); }//類別第一次被new的時候必須要是ThreadSafe
            }
            return _instance;
        }

        private Database()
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
