/*
 * Lists the sixteen units of the contact summary by id, all under the "ContactSummary." prefix.
 */
namespace PELDEBEX.Client.Config
{
    public partial class ContactSummaryConfig
    {
        // The contact summary's units: each id is also the unit's user setting key.
        private const string DetailConfigInformationId = "ContactSummary.Details";
        /// <summary>
        /// Ids must stay distinct, since two units sharing one would read and write the same stored
        /// setting.
        /// </summary>
        private const string CustomFieldConfigInformationId = "ContactSummary.CustomFields";
        private const string ProjectConfigInformationId = "ContactSummary.Project";
        private const string ConfigInformationId = "ContactSummary.Category";
        private const string SharingConfigInformationId = "ContactSummary.Sharing";
        private const string IncomingEmailConfigInformationId = "ContactSummary.IncomingEmail";
        private const string OutgoingEmailConfigInformationId = "ContactSummary.OutgoingEmail";
        private const string CallConfigInformationId = "ContactSummary.Call";
        private const string AppointmentConfigInformationId = "ContactSummary.Appointment";
        private const string NoteConfigInformationId = "ContactSummary.Note";
        private const string TaskConfigInformationId = "ContactSummary.Task";
        private const string OpportunityConfigInformationId = "ContactSummary.Opportunity";
        private const string InvoiceConfigInformationId = "ContactSummary.Invoice";
        private const string WaybillConfigInformationId = "ContactSummary.Waybill";
        private const string TicketConfigInformationId = "ContactSummary.Ticket";
        /// <summary>
        /// Changing any value changes its key, so settings saved under the old value are no longer
        /// found.
        /// </summary>
        private const string SMSConfigInformationId = "ContactSummary.SMS";
    }
}
