/*
 * Holds one shared TaskSetting object and moves it to and from the server setting store as XML
 * under a single key. The instance starts with IsDeleteAfterConvert set to true; LoadConfig
 * replaces that only when a stored value exists, and both load and save log failures instead of
 * throwing.
 */
using Microsoft.Extensions.Logging;

using System;

using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    public class TaskSettingConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        private readonly IClientImpl _clientImpl;
        /// <summary>
        /// Static, so it is set by the constructor on the first InstanceOf call.
        /// </summary>
        private static TaskSetting _taskSettings;       
        private static TaskSettingConfig _instance;
        private static readonly object SynRoot = new object();

        public static TaskSettingConfig InstanceOf()
        {
            lock (SynRoot)
            {
                return _instance ?? (_instance = new TaskSettingConfig());
            }
        }
        
        private TaskSettingConfig()
        {          
            _clientImpl = ServerProvider.Server;
            _taskSettings = new TaskSetting
            {
                IsDeleteAfterConvert = true,
            };
        }

        public void LoadConfig()
        {
            try
            {
                var s = _clientImpl.ServerSettingDB.Get("Config_TaskSettings"); 
                // A missing setting or one with no value keeps the current settings.
                if ((s != default(ServerSetting)) && (s.Value != null))
                {
                    _taskSettings = XmlDataClass.FromXml<TaskSetting>(s.Value);
                }
            }
            catch (Exception e)
            {
                // A read or XML failure is logged, and the earlier settings stay in use.
                Logger.LogError(e, "LoadTaskSetting");
            }
        }

        public void SaveConfig()
        {
            try
            {
                var settingEntity = new ServerSetting
                {
                    Key = "Config_TaskSettings",
                    Value = XmlDataClass.ToXml(_taskSettings)
                };
                // Overwrites any earlier value under the same key.
                _clientImpl.ServerSettingDB.SaveOrUpdate(settingEntity);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "SaveTaskSettingConfig");
            }
        }
    }
}
