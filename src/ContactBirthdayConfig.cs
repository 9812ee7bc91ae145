/*
 * Provides one shared contact birthday reminder setting, kept on the server as JSON under the
 * MALoader.ContactBirthday server setting. The constructor loads at once, so InstanceOf returns a
 * filled value. LoadConfig falls back to a default when the server call fails, the value is
 * missing, or the JSON yields null. SaveConfig serialises the current setting back, logging rather
 * than throwing on failure.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using Microsoft.Extensions.Logging;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Object;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Json;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// MALoader.exe 联系人生日配置获取, 老版中将相关数据存储在注册表中, 通过协同服务API连接 ServerSettingDB接口进行数据操作
    /// &lt;remarks&gt;
    /// ContactBirthdayConfig 获取方式修改为 ServerSetting 进行存储
    /// </remarks>
    /// </summary>
    public class ContactBirthdayConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);
        private readonly IClientImpl _iClientImpl;

        private static ContactBirthdayConfig _contactBirthdayConfig;
        private static readonly object Lock = new object();

        public BirthdaySetting BirthdaySetting { get; set; }

        public static ContactBirthdayConfig InstanceOf()
        {
            lock (Lock)
            {
                return _contactBirthdayConfig ?? (_contactBirthdayConfig = new ContactBirthdayConfig());
            }
        }

        private ContactBirthdayConfig()
        {
            this._iClientImpl = ServerProvider.Server;
            // The load runs inside the lock held by InstanceOf, so the first caller and any
            // concurrent callers wait for the server round trip.
            this.LoadConfig();
        }

        public void LoadConfig()
        {
            try
            {
                var birthdaySettingValue = this._iClientImpl.ServerSettingDB.Get("MALoader.ContactBirthday");
                if (birthdaySettingValue != null && birthdaySettingValue.Value != null)
                {
                    // Invalid JSON throws inside the try and is logged. A null result from
                    // FromJson also falls through to the default below.
                    this.BirthdaySetting = birthdaySettingValue.Value.FromJson<BirthdaySetting>();
                }
            }
            catch(Exception e)
            {
                Logger.LogError(e, "连接协同服务获取(联系人生日配置)客户端配置异常!");
            }
            
            //获取配置失败或不存在, Default事件、时间与本地TimeZone
            if (this.BirthdaySetting == null) this.BirthdaySetting = new BirthdaySetting
            {
                NotificationType = BirthdaySetting.NotificationUserType.User,
                ReminderTimes = new Dictionary<Guid, TimeSpan> { { Global.Global.LoginUserId, TimeSpan.FromHours(9d) } },
                TimeZoneInfos = new Dictionary<Guid, TimeZoneInfo> { { Global.Global.LoginUserId, TimeZoneInfo.Local } },
            };
        }

        public void SaveConfig()
        {
            try
            {
                var setting = new ServerSetting
                {
                    Key = "MALoader.ContactBirthday",
                    Value = this.BirthdaySetting.ToJson(),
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
