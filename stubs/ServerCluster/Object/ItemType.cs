// Stand-in for the CRM server's shared assembly: the kinds of items the server keeps.
namespace PELDEBEX.ServerCluster.Object
{
    public enum ItemType
    {
        Note,
        Task,
        Opportunity,
        WayBill,
        Ticket,
        Invoice,
        Estimate,
        SavedSearch,
        SMS,
        CALENDAR,
        EMAIL,
        SCAN,
    }
}
