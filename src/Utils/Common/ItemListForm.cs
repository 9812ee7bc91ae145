/*
 * Plain string keys: one company-wide invoice key under the ItemListForm. prefix, and fourteen
 * per-list registry value names, each made of ItemList. and the list's name.
 */
namespace PELDEBEX.Utils.Common
{
    /// <summary>
    /// The item list window's setting keys.
    /// </summary>
    public static class ItemListForm
    {
        /// <summary>The company-wide invoice settings.</summary>
        public const string InvoiceSettingKey = "ItemListForm.InvoiceSetting";

        // The user registry value names of each list's settings.
        public const string EmailKey = "ItemList.Email";
        public const string CalendarKey = "ItemList.Calendar";
        public const string NoteKey = "ItemList.Note";
        public const string RecordingKey = "ItemList.Recording";
        public const string PhoneKey = "ItemList.Phone";
        public const string TaskKey = "ItemList.Task";
        public const string OpportunityKey = "ItemList.Opportunity";
        /// <summary>
        /// InvoiceKey (ItemList.Invoice) is a different string from InvoiceSettingKey
        /// (ItemListForm.InvoiceSetting), so the user's invoice list settings and the company-wide
        /// invoice settings are kept under separate keys.
        /// </summary>
        public const string InvoiceKey = "ItemList.Invoice";
        public const string WaybillKey = "ItemList.Waybill";
        public const string TicketKey = "ItemList.Ticket";
        public const string RosterKey = "ItemList.Roster";
        public const string GatheringKey = "ItemList.Gathering";
        public const string SavedSearchKey = "ItemList.SavedSearch";
        public const string SMSKey = "ItemList.SMS";
    }
}
