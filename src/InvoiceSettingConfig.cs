/*
 * Keeps one process-wide invoice setting in a static field. The singleton's constructor first
 * fills that field with defaults: delete after convert is on and tax is exclusive. LoadConfig then
 * replaces it with the XML stored on the server under the invoice settings key, and SaveConfig
 * writes the current value back under the same key. Both methods log any exception and swallow it,
 * so callers get no failure signal.
 */
using System;
using System.Windows.Forms;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.ServerCluster.Module;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using Microsoft.Extensions.Logging;

namespace PELDEBEX.Client.Config
{
    public class InvoiceSettingConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// The server proxy is read once, when the singleton is built; if ServerProvider.Server is
        /// reassigned later, this instance keeps using the earlier one.
        /// </summary>
        private readonly IClientImpl _serverProxyOriginal = ServerProvider.Server;
        /// <summary>
        /// Public and static, so other code reads and changes it directly; it stays null until
        /// InstanceOf has run the constructor.
        /// </summary>
        public static InvoiceSetting InvoiceSetting;

        private static InvoiceSettingConfig _configInstance;
        private static readonly object SyncRoot = new object();

        /// <summary>
        /// The lock allows only one construction, so the constructor's defaults overwrite
        /// InvoiceSetting just that once.
        /// </summary>
        public static InvoiceSettingConfig InstanceOf()
        {
            lock (SyncRoot)
            {
                if (_configInstance == null)
                    _configInstance = new InvoiceSettingConfig();
                return _configInstance;
            }
        }

        private InvoiceSettingConfig()
        {
            InvoiceSetting = new InvoiceSetting
            {
                IsDeleteAfterConvert = true,
                InvoiceTaxOption = InvoiceTaxOption.TaxExclusive
            };
        }

        public void LoadConfig()
        {
            try
            {
                var setting = _serverProxyOriginal.ServerSettingDB.Get(ItemListForm.InvoiceSettingKey);
                // A missing entry or a null value leaves the current setting untouched, whether
                // that is the defaults or an earlier load.
                if (setting != null && setting.Value != null)
                {
                    InvoiceSetting = XmlDataClass.FromXml<InvoiceSetting>(setting.Value);
                }
            }
            catch (Exception exception)
            {
                // On a read or parse failure the previous InvoiceSetting also stays in place.
                Logger.LogError(exception, "LoadConfig err");
            }
        }

        public void SaveConfig()
        {
            try
            {
                var setting = new ServerSetting
                {
                    Key = ItemListForm.InvoiceSettingKey,
                    Value = XmlDataClass.ToXml(InvoiceSetting)
                };
                _serverProxyOriginal.ServerSettingDB.SaveOrUpdate(setting);
            }
            catch (Exception exception)
            {
                Logger.LogError(exception, "SaveConfig err");
            }
        }

    }
}
