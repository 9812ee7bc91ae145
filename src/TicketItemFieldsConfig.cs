/*
 * Holds the label settings for six ticket line fields in one shared instance and moves them to and
 * from the server setting store. InstanceOf creates the instance on first use and fills each field
 * with a visible default whose Id equals its setting key. LoadConfig replaces each field with the
 * XML stored under that key when a value exists, then sets fixed display names. SaveConfig writes
 * every non-null field back as XML under the same keys. GetTicketItemFieldsList hands the current
 * six objects to callers in a fixed order.
 */
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Utils.Common;
using PELDEBEX.ServerCluster.Server;
using Microsoft.Extensions.Logging;
using System;
using System.Collections.Generic;
using System.Reflection;

namespace PELDEBEX.Client.Config
{
    public class TicketItemFieldsConfig : IClientConfig
    {
        private static readonly ILogger Logger = AppLogger.CreateLogger(MethodBase.GetCurrentMethod()?.DeclaringType);

        /// <summary>
        /// These fields are public and reassignable, and LoadConfig swaps in new objects, so
        /// references taken before a load keep pointing at the old ones.
        /// </summary>
        public FieldLabelConfig Title;
        public FieldLabelConfig Description;
        public FieldLabelConfig UnitPrice;
        public FieldLabelConfig Quantity;
        public FieldLabelConfig Tax;
        public FieldLabelConfig Price;

        private readonly IServerSettingDB _serverSettingDb;
        private static TicketItemFieldsConfig _instance;
        private static readonly object LockObject = new object();

        /// <summary>
        /// The lock ensures only one thread builds the instance. The constructor reads
        /// ServerProvider.Server, so the server must be available before the first call.
        /// </summary>
        public static TicketItemFieldsConfig InstanceOf()
        {
            lock (LockObject)
            {
                return _instance ?? (_instance = new TicketItemFieldsConfig());
            }
        }

        private TicketItemFieldsConfig()
        {
            // These are the defaults used when no stored setting exists. Each Id matches the key
            // that LoadConfig and SaveConfig use for that field.
            Title = new FieldLabelConfig { Id = "TicketItemFieldsConfigTitle", DisplayName = "", IsVisible = true };
            Description = new FieldLabelConfig { Id = "TicketItemFieldsConfigDescription", DisplayName = "", IsVisible = true };
            UnitPrice = new FieldLabelConfig { Id = "TicketItemFieldsConfigUnitPrice", DisplayName = "", IsVisible = true };
            Quantity = new FieldLabelConfig { Id = "TicketItemFieldsConfigQuantity", DisplayName = "", IsVisible = true };
            Tax = new FieldLabelConfig { Id = "TicketItemFieldsConfigTax", DisplayName = "", IsVisible = true };
            Price = new FieldLabelConfig { Id = "TicketItemFieldsConfigPrice", DisplayName = "", IsVisible = true };

            _serverSettingDb = ServerProvider.Server.ServerSettingDB;
        }

        /// <summary>
        /// Builds a new list on each call, in the order Title, Description, UnitPrice, Quantity,
        /// Tax, Price. The list holds the objects that are current at that moment, not live field
        /// slots, so a later LoadConfig does not change it.
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetTicketItemFieldsList()
        {
            return new List<FieldLabelConfig>
            {
                Title, Description, UnitPrice, Quantity, Tax, Price
            };
        }

        public void LoadConfig()
        {
            try
            {
                // A missing setting, or one with a null Value, leaves the current field untouched,
                // so defaults or values from an earlier load survive.
                var setting = _serverSettingDb.Get("TicketItemFieldsConfigTitle");
                if (setting?.Value != null)
                {
                    Title = XmlDataClass.FromXml<FieldLabelConfig>(setting.Value);
                }

                var settingDescription = _serverSettingDb.Get("TicketItemFieldsConfigDescription");
                if (settingDescription?.Value != null)
                {
                    Description = XmlDataClass.FromXml<FieldLabelConfig>(settingDescription.Value);
                }

                var settingUnitPrice = _serverSettingDb.Get("TicketItemFieldsConfigUnitPrice");
                if (settingUnitPrice?.Value != null)
                {
                    UnitPrice = XmlDataClass.FromXml<FieldLabelConfig>(settingUnitPrice.Value);
                }

                var settingQuantity = _serverSettingDb.Get("TicketItemFieldsConfigQuantity");
                if (settingQuantity?.Value != null)
                {
                    Quantity = XmlDataClass.FromXml<FieldLabelConfig>(settingQuantity.Value);
                }

                var settingTax = _serverSettingDb.Get("TicketItemFieldsConfigTax");
                if (settingTax?.Value != null)
                {
                    Tax = XmlDataClass.FromXml<FieldLabelConfig>(settingTax.Value);
                }

                var settingPrice = _serverSettingDb.Get("TicketItemFieldsConfigPrice");
                if (settingPrice?.Value != null)
                {
                    Price = XmlDataClass.FromXml<FieldLabelConfig>(settingPrice.Value);
                }

                // Names are set after deserialization and overwrite any Name that came from the
                // stored XML, and Price is labelled Line Total. If an exception occurs earlier in
                // the try block, these lines are skipped, while fields already replaced stay
                // replaced.
                Title.Name = "Title";
                Description.Name = "Description";
                UnitPrice.Name = "Unit Price";
                Quantity.Name = "Quantity";
                Tax.Name = "Tax";
                Price.Name = "Line Total";
            }
            catch (Exception ex)
            {
                // Failures are logged and swallowed, so callers cannot tell a failed load from a
                // successful one.
                Logger.LogError(ex, "加载工单行字段配置失败");
            }
        }

        /// <summary>
        /// Fields are saved in the same fixed order with no exception handling. A failing save
        /// stops the remaining ones and leaves earlier keys already written. Null fields are
        /// skipped rather than cleared in the store.
        /// </summary>
        public void SaveConfig()
        {
            if (Title != null)
            {
                var config = new ServerSetting
                {
                    Key = "TicketItemFieldsConfigTitle",
                    Value = XmlDataClass.ToXml(Title)
                };
                _serverSettingDb.SaveOrUpdate(config);
            }
            if (Description != null)
            {
                var config = new ServerSetting
                {
                    Key = "TicketItemFieldsConfigDescription",
                    Value = XmlDataClass.ToXml(Description)
                };
                _serverSettingDb.SaveOrUpdate(config);
            }
            if (UnitPrice != null)
            {
                var config = new ServerSetting
                {
                    Key = "TicketItemFieldsConfigUnitPrice",
                    Value = XmlDataClass.ToXml(UnitPrice)
                };
                _serverSettingDb.SaveOrUpdate(config);
            }
            if (Quantity != null)
            {
                var config = new ServerSetting
                {
                    Key = "TicketItemFieldsConfigQuantity",
                    Value = XmlDataClass.ToXml(Quantity)
                };
                _serverSettingDb.SaveOrUpdate(config);
            }
            if (Tax != null)
            {
                var config = new ServerSetting
                {
                    Key = "TicketItemFieldsConfigTax",
                    Value = XmlDataClass.ToXml(Tax)
                };
                _serverSettingDb.SaveOrUpdate(config);
            }
            if (Price != null)
            {
                var config = new ServerSetting
                {
                    Key = "TicketItemFieldsConfigPrice",
                    Value = XmlDataClass.ToXml(Price)
                };
                _serverSettingDb.SaveOrUpdate(config);
            }
        }
    }
}
