namespace PELDEBEX.Client.Function
{
    /// <summary>
    /// The invoice item columns: each is the column's id and the server setting key of its caption.
    /// </summary>
    public static class InvoiceItemFunction
    {
        public const string Title = "InvoiceItem.Title";
        public const string Description = "InvoiceItem.Description";
        public const string UnitPrice = "InvoiceItem.UnitPrice";
        public const string Quantity = "InvoiceItem.Quantity";
        public const string Tax = "InvoiceItem.Tax";
        public const string Price = "InvoiceItem.Price";
    }
}
