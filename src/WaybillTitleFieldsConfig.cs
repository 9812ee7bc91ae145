/*
 * Keeps five waybill title label settings as a process-wide singleton. The constructor seeds each
 * FieldLabelConfig with its Id, an empty display name and visible. LoadConfig swaps in objects
 * deserialized from the server setting store by Id key and then stamps Names from constants, and
 * SaveConfig writes each non-null object back as XML under the same keys.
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
    public class WaybillTitleFieldsConfig : IClientConfig
    {
        /// <summary>
        /// Used only by LoadConfig's catch block.
        /// </summary>
        private static readonly Microsoft.Extensions.Logging.ILogger _logger = AppLogger.CreateLogger(System.Reflection.MethodBase.GetCurrentMethod()?.DeclaringType);
        /// <summary>
        /// These fields are public and mutable. LoadConfig replaces the objects, so references
        /// taken earlier, including lists from GetWaybillFieldsList, keep pointing at the old ones.
        /// </summary>
        public FieldLabelConfig PickupAt;
        public FieldLabelConfig DeliverTo;
        public FieldLabelConfig ThirdParty;
        public FieldLabelConfig ParcelDetails;
        public FieldLabelConfig SpecialInstructions;

        readonly IServerSettingDB _serverSettingDB;

        private static WaybillTitleFieldsConfig _instance;
        private static readonly object _locker = new();

        /// <summary>
        /// Locks on every call and creates the instance only once; no load happens here, so callers
        /// see constructor defaults until LoadConfig runs.
        /// </summary>
        public static WaybillTitleFieldsConfig InstanceOf()
        {
            lock (_locker)
            {
                _instance ??= new();
                return _instance;
            }
        }

        /// <summary>
        /// No field gets a Name here; Name is set only at the end of a successful LoadConfig.
        /// </summary>
        private WaybillTitleFieldsConfig()
        {
            PickupAt = new() { Id = FieldNameConstants.WAYBILL_TITLE_PICKUP_AT_ID, DisplayName = "", IsVisible = true };
            DeliverTo = new() { Id = FieldNameConstants.WAYBILL_TITLE_DELIVER_TO_ID, DisplayName = "", IsVisible = true };
            ThirdParty = new() { Id = FieldNameConstants.WAYBILL_TITLE_THIRD_PARTY_ID, DisplayName = "", IsVisible = true };
            ParcelDetails = new() { Id = FieldNameConstants.WAYBILL_TITLE_PARCEL_DETAILS_ID, DisplayName = "", IsVisible = true };
            SpecialInstructions = new() { Id = FieldNameConstants.WAYBILL_TITLE_SPECIAL_INSTRUCTIONS_ID, DisplayName = "", IsVisible = true };
            // ServerProvider.Server must be available before the first InstanceOf call, because it
            // is dereferenced here.
            _serverSettingDB = ServerProvider.Server.ServerSettingDB;
        }

        /// <summary>
        /// Returns a new list of the five current field references in a fixed order.
        /// </summary>
        public IEnumerable<FieldLabelConfig> GetWaybillFieldsList()
        {
            return new List<FieldLabelConfig> { PickupAt, DeliverTo, ThirdParty, ParcelDetails, SpecialInstructions };
        }

        /// <summary>
        /// For each key, a missing setting or null Value keeps the current object. Example: if only
        /// the third-party key is stored, ThirdParty is replaced, the other four keep their
        /// defaults, and then all five get their Name. An exception is logged and swallowed, which
        /// skips the remaining reads and the Name assignments.
        /// </summary>
        public void LoadConfig()
        {
            try
            {
                var setting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_TITLE_PICKUP_AT_ID);
                if (setting?.Value != null)
                {
                    PickupAt = XmlDataClass.FromXml<FieldLabelConfig>(setting.Value);
                }

                var deliverToSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_TITLE_DELIVER_TO_ID);
                if (deliverToSetting?.Value != null)
                {
                    DeliverTo = XmlDataClass.FromXml<FieldLabelConfig>(deliverToSetting.Value);
                }

                var thirdPartySetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_TITLE_THIRD_PARTY_ID);
                if (thirdPartySetting?.Value != null)
                {
                    ThirdParty = XmlDataClass.FromXml<FieldLabelConfig>(thirdPartySetting.Value);
                }

                var parcelDetailsSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_TITLE_PARCEL_DETAILS_ID);
                if (parcelDetailsSetting?.Value != null)
                {
                    ParcelDetails = XmlDataClass.FromXml<FieldLabelConfig>(parcelDetailsSetting.Value);
                }

                var specialInstructionsSetting = _serverSettingDB.Get(FieldNameConstants.WAYBILL_TITLE_SPECIAL_INSTRUCTIONS_ID);
                if (specialInstructionsSetting?.Value != null)
                {
                    SpecialInstructions = XmlDataClass.FromXml<FieldLabelConfig>(specialInstructionsSetting.Value);
                }

                // Runs after all reads so that deserialized objects also end up with constant
                // Names; a null field would throw here and be caught below.
                PickupAt!.Name = FieldNameConstants.WAYBILL_TITLE_PICKUP_AT_NAME;
                DeliverTo!.Name = FieldNameConstants.WAYBILL_TITLE_DELIVER_TO_NAME;
                ThirdParty!.Name = FieldNameConstants.WAYBILL_TITLE_THIRD_PARTY_NAME;
                ParcelDetails!.Name = FieldNameConstants.WAYBILL_TITLE_PARCEL_DETAILS_NAME;
                SpecialInstructions!.Name = FieldNameConstants.WAYBILL_TITLE_SPECIAL_INSTRUCTIONS_NAME;
            }
            catch (Exception ex)
            {
                _logger.LogError(ex, "Fail to load waybill part column configuration");
            }
        }

        /// <summary>
        /// Skips null fields and writes the rest one at a time without error handling, so a failure
        /// partway leaves earlier keys updated and later ones untouched.
        /// </summary>
        public void SaveConfig()
        {

            if (PickupAt != null)
            {
                // The key comes from the constant rather than PickupAt.Id, so a deserialized
                // object with a different Id is still saved under the title key.
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_TITLE_PICKUP_AT_ID,
                    Value = XmlDataClass.ToXml(PickupAt)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }

            if (DeliverTo != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_TITLE_DELIVER_TO_ID,
                    Value = XmlDataClass.ToXml(DeliverTo)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }
            
            if (ThirdParty != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_TITLE_THIRD_PARTY_ID,
                    Value = XmlDataClass.ToXml(ThirdParty)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }
            
            if (ParcelDetails != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_TITLE_PARCEL_DETAILS_ID,
                    Value = XmlDataClass.ToXml(ParcelDetails)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }
            
            if (SpecialInstructions != null)
            {
                var setting = new ServerSetting()
                {
                    Key = FieldNameConstants.WAYBILL_TITLE_SPECIAL_INSTRUCTIONS_ID,
                    Value = XmlDataClass.ToXml(SpecialInstructions)
                };
                _serverSettingDB.SaveOrUpdate(setting);
            }
        }
    }
}
