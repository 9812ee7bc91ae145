namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// The item list window's setting keys.
    /// </summary>
    public static class ItemListForm
    {
        /// <summary>The company-wide invoice settings.</summary>
        public const string InvoiceSettingKey = "ItemListForm.InvoiceSetting";
    }
}
