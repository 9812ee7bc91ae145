/*
 * Names the registry section and value names under which the activity log's retention day counts
 * are kept.
 */
namespace PELDEBEX.Client.Config
{
    public partial class ActivityLog
    {
        /// <summary>The registry section of the retention counts.</summary>
        private const string Prefix = "ActivityLog";

        private const string CalendarKey = "CalendarDaysToKeep";
        private const string EmailKey = "EmailDaysToKeep";
        private const string ScanKey = "ScanDaysToKeep";
    }
}
