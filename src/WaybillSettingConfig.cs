/*
 * Holds a shared waybill setting and persists it as XML in the server's setting store under its
 * own fixed key. The single instance is built lazily under a lock, and building it sets a default
 * with IsDeleteAfterConvert true. LoadConfig replaces that default only when a stored, non-null
 * value exists, and SaveConfig writes the current value back.
 */
using Microsoft.Extensions.Logging;
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Global;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;

namespace PELDEBEX.Client.Config
{
	public class WaybillSettingConfig : IClientConfig
	{
		public static WaybillSettingConfig InstanceOf()
		{
			lock (WaybillSettingConfig.syncLock)
			{
				return WaybillSettingConfig.instance ??= new WaybillSettingConfig();
			}
		}

		private WaybillSettingConfig()
		{
			this.server = ServerProvider.Server;
			
			WaybillSettingConfig.CurrentSetting = new WaybillSetting
			{
				IsDeleteAfterConvert = true
			};
		}

		public void LoadConfig()
		{
			try
			{
				ServerSetting setting = this.server.ServerSettingDB.Get(StringTable.Get(36414));
				// With no stored row or a null value, the default from construction or the last
				// loaded setting is kept.
				if (setting != null && setting.Value != null)
				{
					WaybillSettingConfig.CurrentSetting = XmlDataClass.FromXml<WaybillSetting>(setting.Value);
				}
			}
			catch (Exception ex)
			{
				// Errors from the store or from deserializing are logged and not rethrown, so
				// loading cannot interrupt the caller.
				WaybillSettingConfig.logger.LogError(ex, StringTable.Get(2192));
			}
		}

		public void SaveConfig()
		{
			try
			{
				ServerSetting setting = new ServerSetting
				{
					Key = StringTable.Get(36414),
					Value = XmlDataClass.ToXml(WaybillSettingConfig.CurrentSetting)
				};
				// The key matches the one LoadConfig reads.
				this.server.ServerSettingDB.SaveOrUpdate(setting);
			}
			catch (Exception ex)
			{
				WaybillSettingConfig.logger.LogError(ex, StringTable.Get(2234));
			}
		}

		private static readonly ILogger logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

		private readonly IClientImpl server;

		private static WaybillSetting CurrentSetting;

		private static WaybillSettingConfig instance;

		private static readonly object syncLock = new object();
	}
}
