/*
 * Twenty-five waybill item column keys in alphabetical order, all under the
 * Config_WaybillItemFields_ prefix; unlike the waybill list's constants, none has a matching
 * caption key beside it. The separate prefix keeps them apart from the list columns, so Created
 * here (Config_WaybillItemFields_Created) is not the list's Config_WaybillFields_DateCreated. As
 * public const values, they are compiled into every assembly that uses them.
 */
namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// The waybill item columns: each is the column's Id and server setting key.
    /// </summary>
    public static class WaybillItemFieldNames
    {
        public const string Address = "Config_WaybillItemFields_Address";
        public const string AddressSuite = "Config_WaybillItemFields_AddressSuite";
        public const string AvailableDate = "Config_WaybillItemFields_AvailableDate";
        public const string AvailableTime = "Config_WaybillItemFields_AvailableTime";
        public const string CallTime = "Config_WaybillItemFields_CallTime";
        public const string City = "Config_WaybillItemFields_City";
        public const string Company = "Config_WaybillItemFields_Company";
        public const string Contact = "Config_WaybillItemFields_Contact";
        public const string Created = "Config_WaybillItemFields_Created";
        public const string DeliveryAvailable = "Config_WaybillItemFields_DeliveryAvailable";
        public const string DeliveryTime = "Config_WaybillItemFields_DeliveryTime";
        public const string Discount = "Config_WaybillItemFields_Discount";
        public const string NumberOfPieces = "Config_WaybillItemFields_NumberOfPieces";
        public const string PackageType = "Config_WaybillItemFields_PackageType";
        public const string Phone = "Config_WaybillItemFields_Phone";
        public const string PostalCode = "Config_WaybillItemFields_PostalCode";
        public const string PriceCode = "Config_WaybillItemFields_PriceCode";
        public const string ServiceType = "Config_WaybillItemFields_ServiceType";
        public const string SubTotal = "Config_WaybillItemFields_SubTotal";
        public const string SurchargeRate = "Config_WaybillItemFields_SurchargeRate";
        /// <summary>
        /// Tax and Taxes are two distinct keys that differ only by the trailing s, so each names
        /// its own column.
        /// </summary>
        public const string Tax = "Config_WaybillItemFields_Tax";
        public const string Taxes = "Config_WaybillItemFields_Taxes";
        public const string Total = "Config_WaybillItemFields_Total";
        public const string TotalWeight = "Config_WaybillItemFields_TotalWeight";
        public const string WeightCharges = "Config_WaybillItemFields_WeightCharges";
    }
}
