/*
 * Two lazily created singletons keep client settings in the server's setting store, each value
 * serialized to XML under a fixed key. CompanySettingConfig holds one Guid, and
 * InvoiceItemFieldsConfig holds six field label objects. Both take their store from
 * ServerProvider.Server when the instance is first built, so that provider must be ready before
 * InstanceOf is first called. Constructor values stay in place until LoadConfig overwrites them
 * from stored entries, and SaveConfig writes the in-memory values back with SaveOrUpdate.
 */
using Microsoft.Extensions.Logging;
using System;
using PELDEBEX.Client.Access.Proxy;
using PELDEBEX.Client.Function;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.ServerCluster.Server.Properties;
using PELDEBEX.Utils.Common;


/*
 * 此公司的默认配置
 *
 */
namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// Holds the company-wide default category; the constructor is private, so the only way to get
    /// an instance is InstanceOf.
    /// </summary>
    public class CompanySettingConfig : IClientConfig
    {
        /// <summary>
        /// Changes to this public field stay in memory until SaveConfig is called, and a LoadConfig
        /// that finds a stored entry replaces them.
        /// </summary>
        public Guid DefaultCategoryId;

        private readonly IClientImpl confServer;

        private static CompanySettingConfig instance;
        private static readonly object SyncRoot = new();

        /// <summary>
        /// Inside this static initializer GetCurrentMethod is the type initializer, so
        /// DeclaringType resolves to this class for the logger category.
        /// </summary>
        private static readonly ILogger Logger = global::
            PELDEBEX.Utils.Common.AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        public static CompanySettingConfig InstanceOf()
        {
            // The lock makes concurrent first calls produce a single instance; later calls return
            // the cached one and do not reload settings.
            lock (SyncRoot) return instance ??= new CompanySettingConfig();
        }

        private CompanySettingConfig()
        {
            this.confServer = ServerProvider.Server;
        }

        public void LoadConfig()
        {
            try
            {
                // A missing entry or a null Value leaves DefaultCategoryId unchanged, so a setting
                // that was never saved keeps the field's default.
                var setting = this.confServer.ServerSettingDB.Get(NotifyFunction.DefualtCategoryKey);
                if (setting != null && setting.Value != null)
                    this.DefaultCategoryId = setting.Value.FromXml<Guid>();
            }
            catch (Exception e)
            {
                // Errors from the store or from FromXml are logged and swallowed, so callers
                // cannot tell a failed load from an absent setting.
                Logger.LogError(e, "Error load CompanySettingConfig.");
            }
        }

        public void SaveConfig()
        {
            try
            {
                var setting = new ServerSetting
                {
                    Key = NotifyFunction.DefualtCategoryKey,
                    Value = this.DefaultCategoryId.ToXml()
                };
                // The key is the same one LoadConfig reads, so a save followed by a load returns
                // the same Guid; failures are only logged.
                this.confServer.ServerSettingDB.SaveOrUpdate(setting);
            }
            catch (Exception e)
            {
                Logger.LogError(e, "Error save CompanySettingConfig.");
            }
        }
    }

    /*
     * Invoice表单的字段
     */
    public class InvoiceItemFieldsConfig : IClientConfig
    {
        /// <summary>
        /// LoadConfig replaces each of these objects whenever a stored copy exists, so a reference
        /// taken earlier can point to a stale object.
        /// </summary>
        public FieldLabelConfig Title;
        public FieldLabelConfig Description;
        public FieldLabelConfig UnitPrice;
        public FieldLabelConfig Quantity;
        public FieldLabelConfig Tax;
        public FieldLabelConfig Price;

        /// <summary>
        /// Bound once in the constructor; every Get and SaveOrUpdate below goes through this store.
        /// </summary>
        private readonly IServerSettingDB cnServerSettingDB;

        private static InvoiceItemFieldsConfig instance;
        private static readonly object SyncRoot = new();

        private static readonly ILogger Logger = global::
            PELDEBEX.Utils.Common.AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);

        public static InvoiceItemFieldsConfig InstanceOf()
        {
            lock (SyncRoot)
            {
                return instance ??= new InvoiceItemFieldsConfig();
            }
        }

        /// <summary>
        /// Each field's Id is set to the same constant that LoadConfig and SaveConfig use as its
        /// storage key, and every field starts visible.
        /// </summary>
        private InvoiceItemFieldsConfig()
        {
            this.Title = new FieldLabelConfig { Id = InvoiceItemFunction.Title, DisplayName = "", IsVisible = true };
            this.Description = new FieldLabelConfig { Id = InvoiceItemFunction.Description, DisplayName = "", IsVisible = true };
            this.UnitPrice = new FieldLabelConfig { Id = InvoiceItemFunction.UnitPrice, DisplayName = "", IsVisible = true };
            this.Quantity = new FieldLabelConfig { Id = InvoiceItemFunction.Quantity, DisplayName = "", IsVisible = true };
            this.Tax = new FieldLabelConfig { Id = InvoiceItemFunction.Tax, DisplayName = "", IsVisible = true };
            this.Price = new FieldLabelConfig { Id = InvoiceItemFunction.Price, DisplayName = "", IsVisible = true };

            this.cnServerSettingDB = ServerProvider.Server.ServerSettingDB;
        }

        /// <summary>
        /// Builds a new list on each call, in the fixed order Title through Price, holding the
        /// current field objects; a later LoadConfig does not update a list already returned.
        /// </summary>
        public System.Collections.Generic.IEnumerable<FieldLabelConfig> GetInvoiceItemFieldsList()
        {
            return new System.Collections.Generic.List<FieldLabelConfig> {
                this.Title,
                this.Description,
                this.UnitPrice,
                this.Quantity,
                this.Tax,
                this.Price
            };
        }

        public void LoadConfig()
        {
            try
            {
                // The six reads run in order inside one try block. If the Quantity read throws,
                // Title through UnitPrice are already loaded, Quantity through Price keep their
                // earlier values, and the Name assignments below are skipped.
                var titleSetting = this.cnServerSettingDB.Get(InvoiceItemFunction.Title);
                if (titleSetting != null && titleSetting.Value != null)
                    this.Title = titleSetting.Value.FromXml<FieldLabelConfig>();

                var descriptionSetting = this.cnServerSettingDB.Get(InvoiceItemFunction.Description);
                if (descriptionSetting != null && descriptionSetting.Value != null)
                    this.Description = descriptionSetting.Value.FromXml<FieldLabelConfig>();

                var unitPriceSetting = this.cnServerSettingDB.Get(InvoiceItemFunction.UnitPrice);
                if (unitPriceSetting != null && unitPriceSetting.Value != null)
                    this.UnitPrice = unitPriceSetting.Value.FromXml<FieldLabelConfig>();

                var quantitySetting = this.cnServerSettingDB.Get(InvoiceItemFunction.Quantity);
                if (quantitySetting != null && quantitySetting.Value != null)
                    this.Quantity = quantitySetting.Value.FromXml<FieldLabelConfig>();

                var taxSetting = this.cnServerSettingDB.Get(InvoiceItemFunction.Tax);
                if (taxSetting != null && taxSetting.Value != null)
                    this.Tax = taxSetting.Value.FromXml<FieldLabelConfig>();

                var priceSetting = this.cnServerSettingDB.Get(InvoiceItemFunction.Price);
                if (priceSetting != null && priceSetting.Value != null)
                    this.Price = priceSetting.Value.FromXml<FieldLabelConfig>();

                // 设置默认名称
                this.Title.Name = SR.Title;
                // The names come from resources after deserialization, so any Name stored in the
                // XML is overwritten on every load that reaches this point.
                this.Description.Name = SR.Description1;
                this.UnitPrice.Name = SR.Unit_Price;
                this.Quantity.Name = SR.Quantity1;
                this.Tax.Name = SR.Tax;
                this.Price.Name = SR.Price;
            }
            catch (Exception e)
            {
                // Failures are logged rather than thrown, as in the company config.
                Logger.LogError(e, "Error load InvoiceItemFieldsConfig.");
            }
        }

        /// <summary>
        /// There is no try/catch here, so an exception from ToXml or SaveOrUpdate reaches the
        /// caller and fields after the failing one are not written. Null fields are skipped, so
        /// their stored entries are left as they were.
        /// </summary>
        public void SaveConfig()
        {
            if (this.Title != null)
            {
                var titleSetting = new ServerSetting
                {
                    Key = InvoiceItemFunction.Title,
                    Value = this.Title.ToXml()
                };
                this.cnServerSettingDB.SaveOrUpdate(titleSetting);
            }

            if (this.Description != null)
            {
                var descriptionSetting = new ServerSetting
                {
                    Key = InvoiceItemFunction.Description,
                    Value = this.Description.ToXml()
                };
                this.cnServerSettingDB.SaveOrUpdate(descriptionSetting);
            }

            if (this.UnitPrice != null)
            {
                var unitPriceSetting = new ServerSetting
                {
                    Key = InvoiceItemFunction.UnitPrice,
                    Value = this.UnitPrice.ToXml()
                };
                this.cnServerSettingDB.SaveOrUpdate(unitPriceSetting);
            }

            if (this.Quantity != null)
            {
                var quantitySetting = new ServerSetting
                {
                    Key = InvoiceItemFunction.Quantity,
                    Value = this.Quantity.ToXml()
                };
                this.cnServerSettingDB.SaveOrUpdate(quantitySetting);
            }

            if (this.Tax != null)
            {
                var taxSetting = new ServerSetting
                {
                    Key = InvoiceItemFunction.Tax,
                    Value = this.Tax.ToXml()
                };
                this.cnServerSettingDB.SaveOrUpdate(taxSetting);
            }

            if (this.Price != null)
            {
                var priceSetting = new ServerSetting
                {
                    Key = InvoiceItemFunction.Price,
                    Value = this.Price.ToXml()
                };
                this.cnServerSettingDB.SaveOrUpdate(priceSetting);
            }
        }
    }
}
