/*
 * Holds two project settings as one shared instance and keeps them on the server as XML strings
 * under the keys "ProjectConfig.ShowCompleted" and "ProjectConfig.DefaultCategoryId". Reads and
 * writes go through the server settings store of the client service that is captured when the
 * instance is built. Each method catches and logs any exception, so a failure never reaches the
 * caller.
 */
using System;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// 
    /// project setting, used in smart client 
    /// 
    public class ProjectConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// Taken once from ServerProvider.Server in the constructor and used by every later load
        /// and save.
        /// </summary>
        private readonly IClientImpl _clientService;

        public bool ShowCompleted { get; set; }
        public Guid DefaultCategoryId;

        private static ProjectConfig projectConfig;
        private static readonly object SyncObject = new object();

        #region Singleton
        public static ProjectConfig InstanceOf()
        {
            // Creates the instance on the first call and returns the same one afterwards; the lock
            // keeps concurrent first calls from making two.
            lock (SyncObject) { return projectConfig ?? (projectConfig = new ProjectConfig()); }
        }
        #endregion

        private ProjectConfig()
        {
            _clientService = ServerProvider.Server;        
            // ShowCompleted defaults to true; DefaultCategoryId is not set here, so it keeps the
            // default value of its type until a load.
            ShowCompleted = true;            
        }

        /// <summary>
        /// A key that is missing or has a null value leaves its field unchanged. If an exception
        /// occurs while reading the first key, for example from XML parsing, DefaultCategoryId is
        /// not read at all in that call.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                var serverSetting = _clientService.ServerSettingDB.Get("ProjectConfig.ShowCompleted");
                if (serverSetting != null && serverSetting.Value != null)
                {
                    ShowCompleted = XmlDataClass.FromXml<bool>(serverSetting.Value);
                }
                serverSetting = _clientService.ServerSettingDB.Get("ProjectConfig.DefaultCategoryId");
                if (serverSetting != null && serverSetting.Value != null)
                {
                    DefaultCategoryId = XmlDataClass.FromXml<Guid>(serverSetting.Value);
                }      
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "NotificationsConfig");
            }
        }

        /// <summary>
        /// Each value is saved as a new setting object. If the first SaveOrUpdate throws, the
        /// second value is not saved.
        /// </summary>
        public void SaveConfig()
        {
            try
            {
                var serverSetting = new ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectConfig.ShowCompleted",
                    Value = XmlDataClass.ToXml(ShowCompleted)
                };
                _clientService.ServerSettingDB.SaveOrUpdate(serverSetting);

                serverSetting = new ServerCluster.Server.ServerSetting
                {
                    Key = "ProjectConfig.DefaultCategoryId",
                    Value = XmlDataClass.ToXml(DefaultCategoryId)
                };
                _clientService.ServerSettingDB.SaveOrUpdate(serverSetting);
            }
            catch (Exception ex)
            {
                Logger.LogError(ex, "ProjectConfig");
            }
        }
    }
}
