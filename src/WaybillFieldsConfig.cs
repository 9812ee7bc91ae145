/*
 * Keeps thirteen waybill and contact label settings as one process-wide singleton, each a
 * FieldLabelConfig that starts with its Id, an empty display name and visible. LoadConfig reads
 * one XML setting per field from the server setting store, keyed by the field's Id constant. When
 * a stored value exists it replaces the in-memory object, and then it stamps each field's Name
 * from constants. SaveConfig writes every non-null field back under the same keys, and
 * GetWaybillFieldsList gives callers the current objects in a fixed order.
 */
using PELDEBEX.Client.Access.Proxy;
using System;
using System.Collections.Generic;
using PELDEBEX.ServerCluster.Server;
using PELDEBEX.Utils.Common;
using PELDEBEX.Utils.Common.Constants;

using Microsoft.Extensions.Logging;

namespace PELDEBEX.Client.Config
{
    /// <summary>
    /// The private constructor means InstanceOf is the only way to get an instance, so every caller
    /// in the process shares the same field objects.
    /// </summary>
    public class WaybillFieldsConfig : IClientConfig
    {
        /// <summary>
        /// The logger category is the declaring type, found by reflection when the type
        /// initializes; only LoadConfig's catch block uses it.
        /// </summary>
        private static readonly Microsoft.Extensions.Logging.ILogger _logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// These fields are public and mutable. LoadConfig replaces whole objects rather than
        /// copying into them, so code holding an earlier reference keeps the old object after a
        /// load.
        /// </summary>
        public FieldLabelConfig Status;
        public FieldLabelConfig WaybillNumber;
        public FieldLabelConfig PickupAtStreet;
        public FieldLabelConfig DeliverToStreet;
        public FieldLabelConfig DeliverToDate;
        public FieldLabelConfig DeliverToTime;

        /// <summary>
        /// These follow the same load and save rules as the fields above; FirstName, LastName and
        /// CompanyName use contact Id constants rather than waybill ones.
        /// </summary>
        public FieldLabelConfig Date;
        public FieldLabelConfig DueDate;
        public FieldLabelConfig FirstName;
        public FieldLabelConfig LastName;
        public FieldLabelConfig CompanyName;
        public FieldLabelConfig Balance;
        public FieldLabelConfig Total;

        /// <summary>
        /// Set once in the constructor; every load and save goes through this store.
        /// </summary>
        readonly IServerSettingDB _serverSettingDB;

        /// <summary>
        /// Created lazily; null until the first InstanceOf call.
        /// </summary>
        private static WaybillFieldsConfig _instance;
        /// <summary>
        /// Guards creation of _instance so that concurrent first calls construct only one object.
        /// </summary>
        private static readonly object _locker = new();

        /// <summary>
        /// Takes the lock on every call, not just the first. It never calls LoadConfig, so a new
        /// instance holds only constructor defaults until a load runs.
        /// </summary>
        public static WaybillFieldsConfig InstanceOf()
        {
            lock (_locker)
            {
                _instance ??= new();
                return _instance;
            }
        }

        /// <summary>
        /// Gives each field its Id, an empty DisplayName and IsVisible true; Name stays unset here
        /// and is filled in only by LoadConfig.
        /// </summary>
        private WaybillFieldsConfig()
        {
            Status = new() { Id = FieldNameConstants.WAYBILL_STATUS_ID, DisplayName = "", IsVisible = true };
            WaybillNumber = new() { Id = FieldNameConstants.WAYBILL_NUMBER_ID, DisplayName = "", IsVisible = true };
            PickupAtStreet = new() { Id = FieldNameConstants.WAYBILL_PICKUP_AT_STREET_ID, DisplayName = "", IsVisible = true };
            DeliverToStreet = new() { Id = FieldNameConstants.WAYBILL_DELIVER_TO_STREET_ID, DisplayName = "", IsVisible = true };
            DeliverToDate = new() { Id = FieldNameConstants.WAYBILL_DELIVER_TO_DATE_ID, DisplayName = "", IsVisible = true };
            DeliverToTime = new() { Id = FieldNameConstants.WAYBILL_DELIVER_TO_TIME_ID, DisplayName = "", IsVisible = true };
            Date = new() { Id = FieldNameConstants.WAYBILL_DATE_CREATED_ID, DisplayName = "", IsVisible = true };
            DueDate = new() { Id = FieldNameConstants.WAYBILL_DUE_DATE_ID, DisplayName = "", IsVisible = true };
            FirstName = new() { Id = FieldNameConstants.CONTACT_FIRST_NAME_ID, DisplayName = "", IsVisible = true };
            LastName = new() { Id = FieldNameConstants.CONTACT_LAST_NAME_ID, DisplayName = "", IsVisible = true };
            CompanyName = new() { Id = FieldNameConstants.CONTACT_COMPANY_NAME_ID, DisplayName = "", IsVisible = true };
            Balance = new() { Id = FieldNameConstants.WAYBILL_PAY_BALANCE_ID, DisplayName = "", IsVisible = true };
            Total = new() { Id = FieldNameConstants.WAYBILL_PAY_TOTAL_ID, DisplayName = "", IsVisible = true };
            // ServerProvider.Server is dereferenced at construction, so it must already be
            // available when InstanceOf is first called.
            _serverSettingDB = ServerProvider.Server.ServerSettingDB;
        }

        /// <summary>
        /// Builds a new list on each call from the current field references. A later LoadConfig
        /// that swaps objects is not seen by lists already returned, but edits to the objects
        /// themselves are.
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetWaybillFieldsList()
        {
            return new List<FieldLabelConfig> { Status, WaybillNumber, PickupAtStreet, DeliverToStreet, DeliverToDate, DeliverToTime, Date, DueDate, FirstName, LastName, CompanyName, Balance, Total };
        }

        /// <summary>
        /// Each lookup uses the field's Id constant as the key; a missing setting or null Value
        /// keeps the current object. Any exception stops the sequence: later fields keep their
        /// previous objects, the Name assignments at the end are skipped, and the error is logged
        /// but not rethrown.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                // Example: with no stored entry for the status key, setting is null, the condition
                // fails and Status stays as constructed.
                var setting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_STATUS_ID);
                if (setting?.Value != null)
                {
                    // Replaces the whole Status object with the one deserialized from the stored
                    // XML instead of updating the existing object.
                    Status = XmlDataClass.FromXml<FieldLabelConfig>(setting.Value);
                }

                var waybillNumberSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_NUMBER_ID);
                if (waybillNumberSetting?.Value != null)
                {
                    WaybillNumber = XmlDataClass.FromXml<FieldLabelConfig>(waybillNumberSetting.Value);
                }

                var pickupAtStreetSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_PICKUP_AT_STREET_ID);
                if (pickupAtStreetSetting?.Value != null)
                {
                    PickupAtStreet = XmlDataClass.FromXml<FieldLabelConfig>(pickupAtStreetSetting.Value);
                }

                var deliverToStreetSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_DELIVER_TO_STREET_ID);
                if (deliverToStreetSetting?.Value != null)
                {
                    DeliverToStreet = XmlDataClass.FromXml<FieldLabelConfig>(deliverToStreetSetting.Value);
                }

                var deliverToDateSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_DELIVER_TO_DATE_ID);
                if (deliverToDateSetting?.Value != null)
                {
                    DeliverToDate = XmlDataClass.FromXml<FieldLabelConfig>(deliverToDateSetting.Value);
                }

                var deliverToTimeSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_DELIVER_TO_TIME_ID);
                if (deliverToTimeSetting?.Value != null)
                {
                    DeliverToTime = XmlDataClass.FromXml<FieldLabelConfig>(deliverToTimeSetting.Value);
                }

                var dateSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_DATE_CREATED_ID);
                if (dateSetting?.Value != null)
                {
                    Date = XmlDataClass.FromXml<FieldLabelConfig>(dateSetting.Value);
                }

                var dueDateSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_DUE_DATE_ID);
                if (dueDateSetting?.Value != null)
                {
                    DueDate = XmlDataClass.FromXml<FieldLabelConfig>(dueDateSetting.Value);
                }

                var firstNameSetting = _serverSettingDB.Get(FieldNameConstants.CONTACT_FIRST_NAME_ID);
                if (firstNameSetting?.Value != null)
                {
                    FirstName = XmlDataClass.FromXml<FieldLabelConfig>(firstNameSetting.Value);
                }

                var lastNameSetting = _serverSettingDB.Get(FieldNameConstants.CONTACT_LAST_NAME_ID);
                if (lastNameSetting?.Value != null)
                {
                    LastName = XmlDataClass.FromXml<FieldLabelConfig>(lastNameSetting.Value);
                }

                var companyNameSetting = _serverSettingDB.Get(FieldNameConstants.CONTACT_COMPANY_NAME_ID);
                if (companyNameSetting?.Value != null)
                {
                    CompanyName = XmlDataClass.FromXml<FieldLabelConfig>(companyNameSetting.Value);
                }

                var balanceSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_PAY_BALANCE_ID);
                if (balanceSetting?.Value != null)
                {
                    Balance = XmlDataClass.FromXml<FieldLabelConfig>(balanceSetting.Value);
                }

                var totalSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_PAY_TOTAL_ID);
                if (totalSetting?.Value != null)
                {
                    Total = XmlDataClass.FromXml<FieldLabelConfig>(totalSetting.Value);
                }

                // Names are set from constants after every successful load, overriding whatever a
                // deserialized object carried. The null-forgiving operator adds no check: a null
                // field here would throw, be caught below, and leave the later names unassigned.
                Status!.Name = FieldNameConstants.WAYBILL_STATUS_NAME;
                WaybillNumber!.Name = FieldNameConstants.WAYBILL_NUMBER_NAME;
                PickupAtStreet!.Name = FieldNameConstants.WAYBILL_PICKUP_AT_STREET_NAME;
                DeliverToStreet!.Name = FieldNameConstants.WAYBILL_DELIVER_TO_STREET_NAME;
                DeliverToDate!.Name = FieldNameConstants.WAYBILL_DELIVER_TO_DATE_NAME;
                DeliverToTime!.Name = FieldNameConstants.WAYBILL_DELIVER_TO_TIME_NAME;
                Date!.Name = FieldNameConstants.WAYBILL_DATE_CREATED_NAME;
                DueDate!.Name = FieldNameConstants.WAYBILL_DUE_DATE_NAME;
                FirstName!.Name = FieldNameConstants.CONTACT_FIRST_NAME_NAME;
                LastName!.Name = FieldNameConstants.CONTACT_LAST_NAME_NAME;
                CompanyName!.Name = FieldNameConstants.CONTACT_COMPANY_NAME_NAME;
                Balance!.Name = FieldNameConstants.WAYBILL_PAY_BALANCE_NAME;
                Total!.Name = FieldNameConstants.WAYBILL_PAY_TOTAL_NAME;
            }
            catch (Exception ex)
            {
                // The failure is only logged, so callers get no signal and continue with whatever
                // mix of loaded and default objects exists.
                _logger.LogError(ex, "Fail to load waybill part column configuration");
            }
        }

        /// <summary>
        /// Writes one XML setting for each non-null field under the same Id keys LoadConfig reads.
        /// There is no try/catch, so an exception from serialization or the store reaches the
        /// caller after earlier fields have already been written.
        /// </summary>
        public void SaveConfig()
        {
            // A null field is skipped, so this method leaves whatever is stored under its key
            // unchanged.
            if (Status != null)
            {
                // The key is the constant, not Status.Id, so the key stays fixed even if a
                // deserialized object carries a different Id.
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_STATUS_ID,
                    Value = XmlDataClass.ToXml(Status)
                };
                // Each field gets its own SaveOrUpdate call, so all thirteen set fields mean
                // thirteen separate writes with nothing grouping them.
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (WaybillNumber != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_NUMBER_ID,
                    Value = XmlDataClass.ToXml(WaybillNumber)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (PickupAtStreet != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_PICKUP_AT_STREET_ID,
                    Value = XmlDataClass.ToXml(PickupAtStreet)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (DeliverToStreet != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_DELIVER_TO_STREET_ID,
                    Value = XmlDataClass.ToXml(DeliverToStreet)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (DeliverToDate != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_DELIVER_TO_DATE_ID,
                    Value = XmlDataClass.ToXml(DeliverToDate)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (DeliverToTime != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_DELIVER_TO_TIME_ID,
                    Value = XmlDataClass.ToXml(DeliverToTime)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (Date != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_DATE_CREATED_ID,
                    Value = XmlDataClass.ToXml(Date)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (DueDate != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_DUE_DATE_ID,
                    Value = XmlDataClass.ToXml(DueDate)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (FirstName != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.CONTACT_FIRST_NAME_ID,
                    Value = XmlDataClass.ToXml(FirstName)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (LastName != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.CONTACT_LAST_NAME_ID,
                    Value = XmlDataClass.ToXml(LastName)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (CompanyName != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.CONTACT_COMPANY_NAME_ID,
                    Value = XmlDataClass.ToXml(CompanyName)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (Balance != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_PAY_BALANCE_ID,
                    Value = XmlDataClass.ToXml(Balance)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (Total != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_PAY_TOTAL_ID,
                    Value = XmlDataClass.ToXml(Total)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }
        }
    }
}
