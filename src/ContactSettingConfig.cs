/*
 * Holds the default contact category id, stored on the server as XML under the
 * MALoader.ContactDefaultCategory server setting. Unlike the birthday settings, it is not loaded
 * on construction, so DefaultCategoryId keeps the Guid default until LoadConfig succeeds. Failures
 * in either direction are logged and swallowed.
 */
using System;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// MALoader.exe 联系人联系人类型配置, 老版中将相关数据存储在注册表中, 通过协同服务API连接 ServerSettingDB接口进行数据操作
    /// </summary>
    public class ContactSettingConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private readonly IClientImpl _iClientImpl;

        public Guid DefaultCategoryId;

        private static ContactSettingConfig _config;

        private static readonly object Lock = new object();

        public static ContactSettingConfig InstanceOf()
        {
            lock (Lock)
            {
                return _config ?? (_config = new ContactSettingConfig());
            }
        }

        private ContactSettingConfig()
        {
            this._iClientImpl = ServerProvider.Server;
        }

        public void LoadConfig()
        {
            try
            {
                var setting = this._iClientImpl.ServerSettingDB.Get("MALoader.ContactDefaultCategory");
                if (setting != null && setting.Value != null)
                {
                    // A parse error here is caught below, and the field keeps whatever value it
                    // had before the call.
                    this.DefaultCategoryId = setting.Value.FromXml<Guid>();
                }
            }
            catch(Exception e)
            {
                Logger.LogError(e, "连接协同服务获取(联系人生日配置)客户端配置异常!");
            }
        }

        public void SaveConfig()
        {
            try
            {
                // SaveConfig writes whatever DefaultCategoryId holds, including the unset default
                // if LoadConfig never succeeded.
                var setting = new ServerSetting
                {
                    Key = "MALoader.ContactDefaultCategory",
                    Value = this.DefaultCategoryId.ToXml(),
                };
                this._iClientImpl.ServerSettingDB.SaveOrUpdate(setting);
            }
            catch(Exception e)
            {
                Logger.LogError(e, "连接协同服务保存(联系人生日配置)客户端配置异常!");
            }
        }
    }
}
