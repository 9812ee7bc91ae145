// Stand-in for the CRM server's shared assembly: which way an item went.
namespace PELDEBEX.ServerCluster.Object
{
    public enum ItemDirection
    {
        FROM,
        TO,
        Both,
    }
}
