/*
 * Eighteen column pairs as public string constants, with each _ID next to the _NAME that labels
 * the same column. They fall into two key families: waybill fields use Config_WaybillFields_ and
 * WaybillField_, and the five title fields use Config_WaybillTitleFields_ and WaybillTitleField_.
 * Because these are public const, C# copies each value into every assembly that reads it when that
 * assembly is compiled, so a changed value takes effect elsewhere only after those assemblies are
 * rebuilt.
 */
namespace PELDEBEX.Utils.Common.Constants
{
    /// <summary>
    /// The waybill list's columns: each _ID is the column's Id and server setting key, each _NAME
    /// the language key of its caption.
    /// </summary>
    public static class FieldNameConstants
    {
        /// <summary>
        /// The three contact columns have CONTACT_ names, but their values belong to the waybill
        /// field family (Config_WaybillFields_ContactCompanyName) rather than a separate contact
        /// family.
        /// </summary>
        public const string CONTACT_COMPANY_NAME_ID = "Config_WaybillFields_ContactCompanyName";
        public const string CONTACT_COMPANY_NAME_NAME = "WaybillField_ContactCompanyName";
        public const string CONTACT_FIRST_NAME_ID = "Config_WaybillFields_ContactFirstName";
        public const string CONTACT_FIRST_NAME_NAME = "WaybillField_ContactFirstName";
        public const string CONTACT_LAST_NAME_ID = "Config_WaybillFields_ContactLastName";
        public const string CONTACT_LAST_NAME_NAME = "WaybillField_ContactLastName";
        public const string WAYBILL_DATE_CREATED_ID = "Config_WaybillFields_DateCreated";
        public const string WAYBILL_DATE_CREATED_NAME = "WaybillField_DateCreated";
        /// <summary>
        /// Each _NAME is its _ID with Config_ dropped and Fields_ made singular, so
        /// Config_WaybillFields_DeliverToDate gives WaybillField_DeliverToDate.
        /// </summary>
        public const string WAYBILL_DELIVER_TO_DATE_ID = "Config_WaybillFields_DeliverToDate";
        public const string WAYBILL_DELIVER_TO_DATE_NAME = "WaybillField_DeliverToDate";
        public const string WAYBILL_DELIVER_TO_STREET_ID = "Config_WaybillFields_DeliverToStreet";
        public const string WAYBILL_DELIVER_TO_STREET_NAME = "WaybillField_DeliverToStreet";
        public const string WAYBILL_DELIVER_TO_TIME_ID = "Config_WaybillFields_DeliverToTime";
        public const string WAYBILL_DELIVER_TO_TIME_NAME = "WaybillField_DeliverToTime";
        public const string WAYBILL_DUE_DATE_ID = "Config_WaybillFields_DueDate";
        public const string WAYBILL_DUE_DATE_NAME = "WaybillField_DueDate";
        public const string WAYBILL_NUMBER_ID = "Config_WaybillFields_Number";
        public const string WAYBILL_NUMBER_NAME = "WaybillField_Number";
        public const string WAYBILL_PAY_BALANCE_ID = "Config_WaybillFields_PayBalance";
        public const string WAYBILL_PAY_BALANCE_NAME = "WaybillField_PayBalance";
        public const string WAYBILL_PAY_TOTAL_ID = "Config_WaybillFields_PayTotal";
        public const string WAYBILL_PAY_TOTAL_NAME = "WaybillField_PayTotal";
        public const string WAYBILL_PICKUP_AT_STREET_ID = "Config_WaybillFields_PickupAtStreet";
        public const string WAYBILL_PICKUP_AT_STREET_NAME = "WaybillField_PickupAtStreet";
        public const string WAYBILL_STATUS_ID = "Config_WaybillFields_Status";
        public const string WAYBILL_STATUS_NAME = "WaybillField_Status";
        /// <summary>
        /// Title constants add TITLE_ to the constant name and Title to the value's family, so
        /// Config_WaybillTitleFields_DeliverTo is a different key from the field key
        /// Config_WaybillFields_DeliverToStreet, although both concern the deliver-to side.
        /// </summary>
        public const string WAYBILL_TITLE_DELIVER_TO_ID = "Config_WaybillTitleFields_DeliverTo";
        public const string WAYBILL_TITLE_DELIVER_TO_NAME = "WaybillTitleField_DeliverTo";
        public const string WAYBILL_TITLE_PARCEL_DETAILS_ID = "Config_WaybillTitleFields_ParcelDetails";
        public const string WAYBILL_TITLE_PARCEL_DETAILS_NAME = "WaybillTitleField_ParcelDetails";
        public const string WAYBILL_TITLE_PICKUP_AT_ID = "Config_WaybillTitleFields_PickupAt";
        public const string WAYBILL_TITLE_PICKUP_AT_NAME = "WaybillTitleField_PickupAt";
        public const string WAYBILL_TITLE_SPECIAL_INSTRUCTIONS_ID = "Config_WaybillTitleFields_SpecialInstructions";
        public const string WAYBILL_TITLE_SPECIAL_INSTRUCTIONS_NAME = "WaybillTitleField_SpecialInstructions";
        public const string WAYBILL_TITLE_THIRD_PARTY_ID = "Config_WaybillTitleFields_ThirdParty";
        public const string WAYBILL_TITLE_THIRD_PARTY_NAME = "WaybillTitleField_ThirdParty";
    }
}
