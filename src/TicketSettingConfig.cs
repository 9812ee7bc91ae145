/*
 * Keeps one process-wide ticket setting object that is read from and written to the server's
 * setting store as XML under one fixed key. InstanceOf creates the single instance under a lock
 * and fetches the server connection once. The constructor seeds a default with
 * IsDeleteAfterConvert true, and that default stays in place until LoadConfig finds a stored
 * value.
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
	public class TicketSettingConfig : IClientConfig
	{
		public static TicketSettingConfig InstanceOf()
		{
			lock (TicketSettingConfig.syncLock)
			{
				return TicketSettingConfig.instance ??= new TicketSettingConfig();
			}
		}

		private TicketSettingConfig()
		{
			this.server = ServerProvider.Server;
			
			TicketSettingConfig.CurrentSetting = new TicketSetting
			{
				IsDeleteAfterConvert = true
			};
		}

		public void LoadConfig()
		{
			try
			{
				ServerSetting setting = this.server.ServerSettingDB.Get(StringTable.Get(36370));
				// A missing row or a null value leaves the current setting, default or previously
				// loaded, untouched.
				if (setting != null && setting.Value != null)
				{
					TicketSettingConfig.CurrentSetting = XmlDataClass.FromXml<TicketSetting>(setting.Value);
				}
			}
			catch (Exception ex)
			{
				// Any failure in the lookup or the XML parsing is logged and swallowed, so the
				// caller gets no exception and the earlier setting remains.
				TicketSettingConfig.logger.LogError(ex, StringTable.Get(2192));
			}
		}

		public void SaveConfig()
		{
			try
			{
				ServerSetting setting = new ServerSetting
				{
					Key = StringTable.Get(36370),
					Value = XmlDataClass.ToXml(TicketSettingConfig.CurrentSetting)
				};
				// Uses the same key that LoadConfig reads, so a later load gets back this XML.
				this.server.ServerSettingDB.SaveOrUpdate(setting);
			}
			catch (Exception ex)
			{
				TicketSettingConfig.logger.LogError(ex, StringTable.Get(2234));
			}
		}

		private static readonly ILogger logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

		private readonly IClientImpl server;

		/// <summary>
		/// Static, so every caller shares one setting no matter which reference it holds.
		/// </summary>
		private static TicketSetting CurrentSetting;

		private static TicketSettingConfig instance;

		private static readonly object syncLock = new object();
	}
}
