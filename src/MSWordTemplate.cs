using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Keeps the document template counter as a server-wide setting, shared by all users, not per
    /// user.
    /// </summary>
    public class MSWordTemplate : IClientConfig
    {
        private long _autoNumber = 0;

        public long AutoNumber
        {
            get { return _autoNumber; }
            // Each assignment writes straight to the server, so the stored value always follows
            // the in-memory one.
            set 
            { 
                _autoNumber = value;
                SaveConfig();
            }
        }
        /// <summary>
        /// Reloads the stored number, returns it and then stores the next one; with 5 stored, the
        /// caller gets 5 and the server holds 6. The reload and the lock keep a number that another
        /// client or thread took from being handed out again. Reading this property has side
        /// effects, so a debugger watch also advances it.
        /// </summary>
        public long AutoNumberIncrement
        {
            get
            {
                lock (semaphore)
                {
                    LoadConfig();
                    long ret = _autoNumber;
                    _autoNumber++;
                    SaveConfig();
                    return ret;
                }
            }
        }

        //// Singleton
        private static MSWordTemplate instance;
        private static readonly object semaphore = new object();

        /// <summary>
        /// Inits the instance;
        /// </summary>
        /// <returns></returns>
        public static MSWordTemplate InstanceOf()
        {
            // only one process, even in multithreads
            lock (semaphore)
            {
                if (instance == null)
                    instance = new MSWordTemplate();

                return instance;
            }
        }

        private MSWordTemplate()
        {
        }

        /// <summary>
        /// Load config
        /// </summary>
        public void LoadConfig()
        {
            
                ServerSetting _sharedEntityColor = ServerProvider.Server.ServerSettingDB.Get(ServerSetting.MSWordTemplateAutoNumber);
                // A missing setting or null value keeps the counter at its current value, 0 when
                // first loaded.
                if (_sharedEntityColor != null && _sharedEntityColor.Value != null)
                    _autoNumber = XmlDataClass.FromXml<long>(_sharedEntityColor.Value);
             
            
        }

        /// <summary>
        /// Save config
        /// </summary>
        public void SaveConfig()
        {
          
                // A new record keyed by the setting name is sent each time; SaveOrUpdate replaces
                // the stored value.
                ServerSetting _sharedEntityColor = new ServerSetting();
                _sharedEntityColor.Key = ServerSetting.MSWordTemplateAutoNumber;
                _sharedEntityColor.Value = XmlDataClass.ToXml(_autoNumber);
                ServerProvider.Server.ServerSettingDB.SaveOrUpdate(_sharedEntityColor);
       
        }
    }
}
