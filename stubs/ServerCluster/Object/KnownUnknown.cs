// Stand-in for the CRM server's shared assembly: whether an item's other party is a known contact.
namespace PELDEBEX.ServerCluster.Object
{
    public enum KnownUnknown
    {
        Known,
        Unknown,
        Both,
    }
}
